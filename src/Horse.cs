using UnityEngine;

/// <summary>
/// A horse on GameTez's track; TrackController moves it along its lane.
/// </summary>
public class Horse : MonoBehaviour
{
    public HorseData horseData;
}
