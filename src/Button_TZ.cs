using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A horse's seat ("0"-"9", the object's name): a left-click or a typed amount places a bet through
/// GameTez, a right-click undoes the last one; it shows its stake and switches Bet, Clear and
/// Double.
/// </summary>
public class Button_TZ : MonoBehaviour, IPointerClickHandler
{
    [HideInInspector]
    public string seat;

    public Text valueTxt;
    public InputField inputField;
    public GameObject selectedImg;

    public LinkedList<int> betHistory { get; set; }

    public int chipValue { get; set; }

    int lastBet;

    GameTez gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameTez>(); }
    }

    public void Reset()
    {
        seat = name;
        betHistory = new LinkedList<int>();
        lastBet = 0;
        chipValue = 0;
        valueTxt.text = string.Empty;
        selectedImg.SetActive(false);
        inputField.text = string.Empty;
        DisableInputField();
    }

    public void InitButton()
    {
        GameTez.betButtons.Add(this);

        // Listeners are removed first so that a second Init does not send each edit twice.
        inputField.onValueChanged.RemoveAllListeners();
        if (UIManager.Instance.inputType == InputType.Keyboard)
        {
            inputField.onValueChanged.AddListener((string data) => SendBetRequest(data));
        }
    }

    void SendBetRequest(string chipData)
    {
        if (inputField.gameObject.activeSelf)
        {
            // An emptied field clears the whole seat.
            if (chipData.Length > 0)
            {
                gameS.SendBetRequest(seat, int.Parse(chipData), OnError);
            }
            else if (gameS.seatBetDict.ContainsKey(seat))
            {
                gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat);
            }
            else
            {
                Clear();
            }
        }
    }

    /// <summary>
    /// The open field closes once no input field is selected, as GameAB's Update closes its seats'
    /// fields, so a value set on the seat afterwards (Double, Repeat) is not taken as typed.
    /// </summary>
    void Update()
    {
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        if (inputField.gameObject.activeSelf && (selected == null || !selected.GetComponent<InputField>()))
        {
            DisableInputField();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            gameS.PlayMusic(Music.BUTTON);
            if (UIManager.Instance.inputType == InputType.Mouse)
            {
                gameS.SendBetRequest(seat, OnError);
            }
            else
            {
                // Only one seat's field is open at a time.
                gameS.DisableInputFields();
                inputField.gameObject.SetActive(true);
                inputField.Select();
            }
        }
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            gameS.PlayMusic(Music.UNDO);
            // An open field would echo the undone amount back as a typed bet.
            gameS.DisableInputFields();
            // Only the last increment is taken off; GameTez answers through OnUndo.
            if (betHistory.Count > 0)
            {
                gameS.SendClearSingleBetRequest(betHistory.Last(), seat);
            }
        }
    }

    public void OnError(Exception e)
    {
        // Drops the last typed digit after a rejected bet.
        if (inputField.text.Length > 1)
        {
            inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
        }
        gameS.OnError(e);
    }

    public void DisableInputField()
    {
        inputField.gameObject.SetActive(false);
    }

    /// <summary>
    /// chip is the seat's new total; when not undoing, the increment is kept for undo (30 to 50
    /// records 20). Zero or less clears the seat.
    /// </summary>
    public void ValueUpdates(int chip, bool undo)
    {
        chipValue = chip;
        if (chip > 0)
        {
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }
            if (UIManager.Instance.inputType == InputType.Keyboard)
            {
                inputField.text = chip.ToString();
            }
            valueTxt.text = chip.ToString();
            selectedImg.SetActive(true);

            UIManager.Instance.EnablePlayButton(ButtonType.BET, true);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, true);
        }
        else
        {
            Clear();
        }
    }

    public void OnUndo(int chip)
    {
        if (betHistory.Count > 0)
        {
            lastBet -= betHistory.Last();
            betHistory.RemoveLast();
        }
        ValueUpdates(chip, true);
        if (betHistory.Count <= 0)
        {
            Clear();
        }
    }

    public void Clear()
    {
        inputField.text = string.Empty;
        valueTxt.text = string.Empty;
        selectedImg.SetActive(false);
        chipValue = 0;
        betHistory.Clear();
        lastBet = 0;

        gameS.seatBetDict.Remove(seat);
        if (gameS.seatBetDict.Count <= 0)
        {
            UIManager.Instance.EnablePlayButton(ButtonType.BET, false);
            UIManager.Instance.EnablePlayButton(ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(ButtonType.DOUBLE, false);
        }
    }

    void OnDestroy()
    {
        GameTez.betButtons.Remove(this);
    }
}
