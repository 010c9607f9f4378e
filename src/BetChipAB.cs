/*
 * Lets the player pick a chip value. Selecting a chip makes it the one selected, enlarged chip
 * among its siblings, stores its value in GameAB.curChip and moves the shared highlight onto it.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BetChipAB : HandCursorButton,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
{
	public int chips;
	public Transform dummyChipHighliht;

	GameAB gameS{
		get{
			return UIManager.Instance.game.GetComponent<GameAB>();
		}
	}

	public bool selected{ get; set; }

	private void Start()
    {
    }

	/// <summary>
	/// The shared highlight follows the selected chip's local position every frame.
	/// </summary>
	private void Update()
	{
		if (selected) {
			gameS.chipHighLight.transform.localPosition = this.transform.localPosition;
		}
	}

    /// <summary>
    /// Hover scaling is skipped for the selected chip, so leaving it does not shrink it.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
		if(!selected)
		{
			base.OnPointerEnter (eventData);
			transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		}
    }

    public void OnPointerClick(PointerEventData eventData)
    {
		if (eventData.button == PointerEventData.InputButton.Left)
        {
			SelectChip (chips);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
		if(!selected)
		{
			base.OnPointerExit (eventData);
			transform.localScale = new Vector3 (1f, 1f, 1f);
		}
    }

	public void SelectChip(int chip)
	{
        AudioManager.Instance.PlayMusic(Music.CHIPS_AB);
        // Resets every sibling, this chip included, so at most one chip under the parent stays
        // selected.
        for (int i = 0,len = transform.parent.childCount; i < len; i++){
			transform.parent.GetChild (i).transform.localScale = new Vector3 (1f, 1f, 1f);
			if (transform.parent.GetChild (i).GetComponent<BetChipAB> ())
            {
               transform.parent.GetChild (i).GetComponent<BetChipAB> ().selected = false;
            }
		}

        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        gameS.curChip = chip;

        #region HighLight
        selected = true;
        gameS.chipHighLight.SetActive(true);
        gameS.chipHighLight.transform.position = transform.position;
        #endregion
    }
}
