using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One of GameAB's two digit wheels (midWheel, innerWheel): ten digits, 36 degrees apart. Digit d
/// rests under the pointer when the wheel is turned d * 36 degrees.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    const float DigitAngle = 36f;
    const int Turns = 5;

    /// <summary>
    /// The digit the wheel is landing on, or resting on.
    /// </summary>
    public int temp;

    float angle;
    IEnumerator rotation;

    /// <summary>
    /// Sets the wheel at the digit at once, with no animation.
    /// </summary>
    public void startRotationImmediate(string digit, int wheelNo)
    {
        if (rotation != null)
        {
            StopCoroutine(rotation);
            rotation = null;
        }
        temp = Convert.ToInt32(digit);
        angle = temp * DigitAngle;
        transform.localRotation = Quaternion.Euler(0f, 0f, angle);
    }

    /// <summary>
    /// Turns the wheel several times and lands it on the digit. The mid wheel (2) lands after 6
    /// seconds and the inner wheel (3), turning the other way, after 7.6: the moments at which
    /// GameAB.Highlight shows their digits.
    /// </summary>
    public void startRotation(string digit, int wheelNo)
    {
        if (rotation != null)
        {
            StopCoroutine(rotation);
        }
        temp = Convert.ToInt32(digit);
        float duration = wheelNo == 2 ? 6f : 7.6f;
        float direction = wheelNo == 2 ? 1f : -1f;
        rotation = Rotate(temp * DigitAngle, duration, direction);
        StartCoroutine(rotation);
    }

    IEnumerator Rotate(float target, float duration, float direction)
    {
        float start = angle;
        // The way still to go in the turning direction, plus the full turns.
        float delta = (((target - start) * direction) % 360f + 360f) % 360f;
        float total = (delta + Turns * 360f) * direction;
        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            float p = Mathf.Clamp01(time / duration);
            // Ease out: fast at the start, slowing down to the digit.
            angle = start + total * p * (2f - p);
            transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            yield return null;
        }
        angle = target;
        transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        rotation = null;
    }
}
