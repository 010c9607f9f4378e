/*
 * Hides the GameObject this component is attached to whenever DisableObject is called.
 */
using UnityEngine;

public class AnimationEndE : MonoBehaviour
{
    public void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
