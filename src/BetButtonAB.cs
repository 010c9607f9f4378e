/*
 * Drives one betting slot on the table. It turns clicks or typed amounts into bet requests on the
 * GameAB component, and it redraws itself when valueUpdates passes in the slot's new total. Each
 * slot adds itself to GameAB.betButtons in Start, removes itself on destroy, and uses its
 * GameObject name as its seat key into seatBetDict. Every raise is kept in betHistory as a step
 * from lastBet, so a right click can ask to take back the latest step and OnUndo can roll the
 * total down. Children are used by index: 0 is the ANDAR/BAHAR highlight, 1 the label, 2 the
 * amount and 3 the input field.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

public class BetButtonAB : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{
	/// <summary>
	/// Chooses the visuals. ANDAR and BAHAR show the second character of the name and a highlight
	/// child, while DOUBLE shows the whole name and swaps the button's own sprite.
	/// </summary>
	public enum ButtonSection
	{
		ANDAR,
		BAHAR,
		DOUBLE
	}

	public ButtonSection buttonSection;

	/// <summary>
	/// Chooses between the red and the green sprite and text colour sets for DOUBLE slots.
	/// </summary>
	public bool redBtn;
	private Animator animator;

	/// <summary>
	/// Key of this slot in seatBetDict, copied from the GameObject name in Start, so two slots with
	/// the same name would share one entry.
	/// </summary>
	[HideInInspector]
	public string seat;

	GameController gameController;

	GameAB gameS
	{
		get
		{
			return UIManager.Instance.game.GetComponent<GameAB>();
		}
	}

	/// <summary>
	/// Holds one entry per recorded raise, each the difference between the new total and the
	/// previous one, so the entries sum to lastBet.
	/// </summary>
	public LinkedList<int> betHistory{ set; get; }

	[HideInInspector]
	public int chipValue { set; get; }

	private bool onMouseOver;
	/// <summary>
	/// The pointer handlers read seat and betHistory, and both are first set here.
	/// </summary>
	void Start()
	{
		gameController = GameController.Instance;
		GameAB.betButtons.Add (this);
		seat = name; 
		betHistory = new LinkedList<int>();

		animator = GetComponent<Animator> ();
		if (buttonSection == ButtonSection.DOUBLE)
		{
			if(!redBtn)
				transform.GetChild(1).GetComponent<Text>().color = new Color32(50,200,50,255);
			else
				transform.GetChild(1).GetComponent<Text>().color = new Color32(255,0,255,255);
		}
	}

	InputField inputField;

	/// <summary>
	/// Listeners are removed before one is added, so enabling the slot again does not stack
	/// handlers. In mouse mode the field gets no listener and typing sends nothing.
	/// </summary>
	void OnEnable()
	{
		inputField = transform.GetChild (3).GetComponent<InputField> ();

		inputField.onValueChanged.RemoveAllListeners ();

		if (UIManager.Instance.inputType == InputType.Keyboard)
			inputField.onValueChanged.AddListener ((string data) => {
				SendBetRequest(data);
			});
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
		if (betHistory != null) {
			betHistory.Clear ();
		}
		GameAB.betButtons.Remove (this);
	}

	/// <summary>
	/// Runs on every change of the field's text, so each keystroke sends the whole typed number. An
	/// emptied field clears the slot instead.
	/// </summary>
	void SendBetRequest(string chipData)
	{
        if (inputField.gameObject.activeSelf)
        {
            if (chipData.Length > 0)
            {
                int newBet = 0;

                // Text that is not a whole number within int range, such as a lone minus sign, is
                // turned back like a rejected keystroke.
                if (!int.TryParse(chipData, out newBet))
                {
                    OnError(new FormatException());
                    return;
                }

                gameS.SendBetRequest(gameObject.name, newBet, OnError);
            }
            else
            {
                // If a bet is stored, this asks to remove exactly that amount. With none stored,
                // only the local visuals need resetting.
                if (UIManager.Instance.seatBetDict.ContainsKey(seat))
                {
                    gameS.SendClearSingleBetRequest(UIManager.Instance.seatBetDict[seat], seat);
                }
                else
                    Clear();
            }
        }
	}

	/// <summary>
	/// Mouse mode places the currently selected chip at once. Keyboard mode first closes every
	/// slot's field, so only this one takes typing.
	/// </summary>
	public void numberSelection()
	{
        AudioManager.Instance.PlayMusic(Music.BUTTON_AB);

        if (UIManager.Instance.inputType == InputType.Mouse)
			gameS.SendBetRequest (gameObject.name, OnError);
		else 
		{
            gameS.DisableInputFields();
			inputField.gameObject.SetActive (true);
            inputField.Select();
        }
	}

	public void DisableInputField()
	{
		if (inputField)
            inputField.gameObject.SetActive(false);
    }

	/// <summary>
	/// Drops the last typed character, which undoes the keystroke that failed, but a single
	/// remaining character is kept. Only the two limit errors show a status message.
	/// </summary>
	public void OnError(Exception e)
	{
		if (inputField != null && inputField.text.Length > 1) {
			inputField.text = inputField.text.Substring (0, inputField.text.Length - 1);
		}

        if (e is NotEnoughCoinsException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (e is MaxLimitReachedException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
    }

	/// <summary>
	/// chip is the slot's new total. A positive total shows the selected look and enables the play
	/// buttons, while zero or less clears the slot.
	/// </summary>
	public void valueUpdates(int chip,bool undo = false)
	{
        if(buttonSection == ButtonSection.DOUBLE)
            transform.GetChild (1).GetComponent<Text> ().alignment = TextAnchor.MiddleLeft;
		string betStr = chip.ToString ();

		gameObject.transform.GetChild(2). GetComponent<Text> ().text = betStr;

		switch (buttonSection) {
		case ButtonSection.ANDAR:
		case ButtonSection.BAHAR:
			gameObject.transform.GetChild (1).GetComponent<Text> ().text = name.Substring(1,1);
			break;
		case ButtonSection.DOUBLE:
			gameObject.transform.GetChild (1).GetComponent<Text> ().text = this.name;
			break;
		}
	
		if (chip > 0)
		{
			if (UIManager.Instance.inputType == InputType.Keyboard) {
				inputField.text = chip.ToString ();
			}
			animator.enabled = false;
			switch(buttonSection)
			{
			case ButtonSection.DOUBLE:
				changeBtnBG();
				break;
			case ButtonSection.ANDAR:
				transform.GetChild (0).GetComponent<Animator> ().enabled = false;
				transform.GetChild (0).gameObject.SetActive (true);
				transform.GetChild (0).GetComponent<Image> ().sprite = gameS.andarSelectedImg;

				transform.GetChild(0).localScale = new Vector3 (1.1f,1.1f,1f);
				break;
			case ButtonSection.BAHAR:
				transform.GetChild (0).GetComponent<Animator> ().enabled = false;
				transform.GetChild (0).gameObject.SetActive (true);
				transform.GetChild (0).GetComponent<Image> ().sprite = gameS.baharSelectedImg;

				transform.GetChild(0).localScale = new Vector3 (1.1f,1.1f,1f);
				break;
			}
			UIManager.Instance.EnablePlayButton (ButtonType.BET, true);
			UIManager.Instance.EnablePlayButton (ButtonType.TRIPLE, true);
			UIManager.Instance.EnablePlayButton (ButtonType.DOUBLE, true);
			UIManager.Instance.EnablePlayButton (ButtonType.CLEAR, true);

			// History records the step, not the total: going from a lastBet of 50 to a total of 80
			// adds 30. An unchanged total adds nothing, and undo redraws with undo true so the
			// popped step is not added back.
			if (!undo && chip != lastBet)
			{
				int chipDiff = chip - lastBet;
				betHistory.AddLast (chipDiff);
				lastBet = chip;
			}
		}
		else
		{
			Clear();
		}
	}

	public void changeBtnBG()
	{
		if(!redBtn)
		{
			GetComponent<Image>().sprite = gameS.greenSelectedImg;
			transform.GetChild(1).GetComponent<Text>().color = new Color32(0,153,0,255);
		}
		else
		{
			GetComponent<Image>().sprite = gameS.redSelectedImg;
			transform.GetChild(1).GetComponent<Text>().color = new Color32(176,19,176,255);
		}
	}

	/// <summary>
	/// Restores the idle look and forgets the stored bet and the history. Once seatBetDict holds no
	/// bets, it also disables the play buttons.
	/// </summary>
	public void Clear()
	{
		inputField.text = string.Empty;

		animator.enabled = true;

		if(buttonSection == ButtonSection.DOUBLE)
			transform.GetChild(1).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

		switch (buttonSection) {
		case ButtonSection.ANDAR:
		case ButtonSection.BAHAR:
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild (0).GetComponent<Animator> ().enabled = true;
			transform.GetChild (0).localScale = new Vector3 (1, 1, 1);
			gameObject.transform.GetChild (1).GetComponent<Text> ().text = name.Substring(1,1);
			break;
		case ButtonSection.DOUBLE:
			gameObject.transform.GetChild (1).GetComponent<Text> ().text = this.name;
			break;
		}
		gameObject.transform.GetChild (2).GetComponent<Text> ().text = string.Empty;
		switch (buttonSection) {
		case ButtonSection.DOUBLE:
			if(!redBtn)
				GetComponent<Image>().sprite = gameS.greenImg;
			else
				GetComponent<Image>().sprite = gameS.redImg;
			break;
		}
		

		gameS.seatBetDict.Remove(seat);

		betHistory.Clear ();
		lastBet = 0;

		if (gameS.seatBetDict.Count <= 0) {
			UIManager.Instance.EnablePlayButton (ButtonType.BET, false);
			UIManager.Instance.EnablePlayButton (ButtonType.CLEAR, false);
			UIManager.Instance.EnablePlayButton (ButtonType.DOUBLE, false);
			UIManager.Instance.EnablePlayButton (ButtonType.TRIPLE, false);
		}
	}

	/// <summary>
	/// Pops the latest step and subtracts it from lastBet, then redraws with the total passed in.
	/// For example, history 50, 30 with lastBet 80 becomes history 50 with lastBet 50. An emptied
	/// history clears the slot.
	/// </summary>
	public void OnUndo(int chip)
	{
		int updatedChip = betHistory.LastOrDefault ();
		betHistory.RemoveLast ();
		lastBet -= updatedChip;
		valueUpdates (chip,true);

		if (betHistory.Count <= 0) {
			Clear ();
			gameS.seatBetDict.Remove (seat);
		}
	}

	/// <summary>
	/// Total already recorded in betHistory; it is reset to 0 by Clear.
	/// </summary>
	int lastBet;

	public void OnPointerClick(PointerEventData eventData)
	{
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            numberSelection();
        }
		// A right click asks to remove only the latest step in betHistory, not the whole bet. With
		// no history, it only plays the sound.
		if (eventData.button == PointerEventData.InputButton.Right)
        {
            AudioManager.Instance.PlayMusic(Music.UNDO_AB);
            int lastChip = 0;
			if (betHistory.Count > 0)
            {
				lastChip = betHistory.LastOrDefault ();
                gameS.SendClearSingleBetRequest (lastChip,seat);
            }
        }
	}

    /// <summary>
    /// The hover animation plays only on slots with no recorded bet, because a slot with a bet
    /// keeps its animator off to hold the selected look.
    /// </summary>
    public void OnPointerEnter (PointerEventData eventData)
	{
		onMouseOver = true;
		if (betHistory.Count == 0)
		{
            animator.enabled = true;
            animator.Play("HighLight");
		}

        Vector3 suggestionOffset = new Vector3 (0.8f, 0.2f, 0f);
		GameObject betInfoUI = gameS.betSlotInfoUI;

		if(seat.Length==3)
        {
			betInfoUI = gameS.betSlotInfoRUI;
            suggestionOffset = new Vector3(0.8f, 0.2f, 0f);
        }
	}

	/// <summary>
	/// Fills the info panel for this slot and places it beside the button. The multiplier is looked
	/// up in betPriceMap by seat length, except that ANDAR and BAHAR use key 1. Nothing is updated
	/// unless the map holds the seat length. WinTxt is stake times multiplier, so a stake of 20 and
	/// a multiplier of 9 show 180.
	/// </summary>
	private void RefreshSuggestionBox()
	{
		Vector3 suggestionOffset = new Vector3 (0.8f, 0.2f, 0f);
		GameObject betInfoUI = gameS.betSlotInfoUI;

		if(seat.Length==3)
		{
			suggestionOffset = new Vector3(0.8f, 0.2f, 0f);
			betInfoUI = gameS.betSlotInfoRUI;
		}

		if (betInfoUI != null)
        {
			int val = 0;
			bool contains = false;
			if (gameS.seatBetDict.ContainsKey (seat))
			{
				contains = true;
				val = gameS.seatBetDict [seat];
			}
				

			if (gameController.betPriceMap.ContainsKey (seat.Length)) 
			{
				int priceMultiplier = gameController.betPriceMap [seat.Length];

                switch(buttonSection)
                {
                    case ButtonSection.ANDAR:
                    case ButtonSection.BAHAR:
                        priceMultiplier = gameController.betPriceMap[1];
                        betInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat.Substring(1,1);
                        break;
                    case ButtonSection.DOUBLE:
                        betInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                        break;

                }

				betInfoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = val.ToString ();
				betInfoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = (val*priceMultiplier).ToString ();

			// The panel is shown only while the pointer is over a slot with a positive stake.
			// Otherwise its text still updates, but the panel is not shown.
			if (val > 0 && contains && onMouseOver) 
				{
					betInfoUI.SetActive (true);
				}

				betInfoUI.transform.position = transform.position + suggestionOffset;
			}
		}
}

	/// <summary>
	/// Three-character seats use the R variants of the info panel and the insufficient-balance box,
	/// and all other seats use the plain ones. Both are hidden, and the Normal animation returns
	/// only when the slot has no recorded bet.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData)
	{
		onMouseOver = false;
		GameObject betInfoUI = null;

		if(seat.Length==2)
			betInfoUI = gameS.betSlotInfoUI;
		else if(seat.Length==3)
			betInfoUI = gameS.betSlotInfoRUI;
		else
			betInfoUI = gameS.betSlotInfoUI;
		
		if (betInfoUI == null)
			return;
		
		betInfoUI.SetActive (false);

        GameObject insufficientBalanceBox = gameS.insuffBalanceBox;
        if (seat.Length == 3) {
			insufficientBalanceBox = gameS.insuffBalanceBoxR;
		}
		insufficientBalanceBox.transform.position = transform.position;
		insufficientBalanceBox.SetActive (false);

		if (betHistory.Count == 0) {
            animator.enabled = true;
            animator.Play("Normal");
        }
    }
}
