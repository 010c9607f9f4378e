using UnityEngine;
/// <summary>
/// Hides its own game object when an animation event calls OnAnimationEnd.
/// </summary>
public class WinAnim : MonoBehaviour
{
    public void OnAnimationEnd()
    {
        gameObject.SetActive(false);
    }
}
