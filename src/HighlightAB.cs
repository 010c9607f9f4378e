/*
 * Controls a layered highlight made of outer, middle and inner parts plus an animated frame. Start
 * caches the frame's Animator and puts it in its idle state. Reset hides every part, clears each
 * part's first-child text and deactivates this object.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class HighlightAB : MonoBehaviour
{
    public GameObject outerHighlight;
    public GameObject midHighlight;
    public GameObject innerHighlight;
    public GameObject frame;
    Animator animator;

    public GameObject sparkle;
    public GameObject HighLightBG;

    public Sprite frameImage;

    #region
    void Start()
    {
        animator = frame.GetComponent<Animator>();
        StopHighlightAnim();
        // The sparkle is optional and is hidden only when one is assigned.
        if (sparkle)
        {
            sparkle.SetActive(value: false);
        }
    }

    public void Reset()
	{
        outerHighlight.SetActive(false);
        outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

        midHighlight.SetActive(false);
        midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

        innerHighlight.SetActive(false);
        innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

        frame.SetActive(false);
        gameObject.SetActive(false);

        if(animator != null)
		{
            animator.gameObject.SetActive(false);
		}
    }

    public void PlayHighlightAnim()
    {
    }

    public void StopHighlightAnim()
    {
        // Speed is restored to 1 and the idle state entered with a zero-length cross-fade, so the
        // switch happens at once.
        if (animator != null)
        {
            animator.speed = 1;
            animator.CrossFade("wheelframeanimidle", 0.0f);
        }
    }
    #endregion
}
