using System.Collections;
using UnityEngine;

/// <summary>
/// GameTez's race track. The horses run from startX to finishX along their lanes (local x); the
/// winner, whose index is the lucky seat, arrives first, and GameTez is told when it is in.
/// </summary>
public class TrackController : MonoBehaviour
{
    public Horse[] horses;
    public float startX = -400f;
    public float finishX = 400f;
    // Seconds the winner takes to the finish: the race ends before the server resets the round.
    public float raceTime = 2.5f;

    GameTez gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameTez>(); }
    }

    IEnumerator race;

    public void Reset()
    {
        if (race != null)
        {
            StopCoroutine(race);
            race = null;
        }
        foreach (Horse horse in horses)
        {
            PlaceHorse(horse, 0f);
        }
    }

    public void StartRace(string winner)
    {
        Reset();
        race = Race(int.Parse(winner));
        StartCoroutine(race);
    }

    IEnumerator Race(int winner)
    {
        int count = horses.Length;
        float[] finishTime = new float[count];
        float[] pace = new float[count];
        for (int i = 0; i < count; i++)
        {
            finishTime[i] = i == winner ? raceTime : raceTime * UnityEngine.Random.Range(1.05f, 1.3f);
            // Each horse runs faster early or late, so the field changes places on the way.
            pace[i] = UnityEngine.Random.Range(-0.8f, 0.8f);
        }

        float time = 0f;
        while (time < raceTime)
        {
            time += Time.deltaTime;
            for (int i = 0; i < count; i++)
            {
                float p = Mathf.Clamp01(time / finishTime[i]);
                PlaceHorse(horses[i], p + pace[i] * p * (1f - p));
            }
            yield return null;
        }
        race = null;
        gameS.SpinComplete();
    }

    void PlaceHorse(Horse horse, float progress)
    {
        Vector3 pos = horse.transform.localPosition;
        horse.transform.localPosition = new Vector3(startX + (finishX - startX) * progress, pos.y, pos.z);
    }
}
