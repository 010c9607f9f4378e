/*
 * Toggles a looping frame animation on a highlight frame and, when stopped, restores the frame's
 * static sprite; Start caches the animator and stops it so the frame begins still.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightSTW : MonoBehaviour
{
    public GameObject frame;
    Animator animator;
    public GameObject HighLightBG;
    public Sprite frameImage;
    
    void Start()
    {
        animator = frame.GetComponent<Animator>();
        StopHighlightAnim();
    }

    public void Reset()
    {
        HighLightBG.SetActive(false);
    }

    //-- Play Animation
    public void PlayHighlightAnim()
    {
        animator.enabled = true;
        animator.speed = 1;
        animator.CrossFade("WheelFrame", 0);
    }

    public void StopHighlightAnim()
    {
        // The animator is null until Start runs, so calls made earlier do nothing.
        if(animator != null)
        {
            animator.speed = 1;
            animator.enabled = false;
            frame.GetComponent<Image>().sprite = frameImage;
        }
    }
}
