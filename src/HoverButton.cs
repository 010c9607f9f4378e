/*
 * Chip buttons store their chip value in UIManager.curChip when clicked and show which chip is
 * selected, with behaviour that depends on UIManager.gameType. Start wires the button click to
 * SelectChip. SelectChip clears the selected flag and scale on every sibling under the same parent
 * before marking itself, so each parent has one selected chip. Hovering enlarges chips only in the
 * TC games, and pointer exit resets the scale unless the chip is selected. In GameJJ, Update moves
 * the GameJoker highlight onto the selected chip every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The chip value this button selects; it is read at click time.
    /// </summary>
    public int chips;

    public bool selected { get; set; }

    // Use this for initialization
    void Start()
    {
        // The delegate reads chips when the click happens, not when it is added, so later edits to
        // the field take effect.
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate { SelectChip(chips); });
    }

    // Update is called once per frame
    void Update()
    {
        //For jackpot
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
                // In GameJJ the selected chip repositions the shared highlight every frame,
                // provided UIManager.game is set.
                if (selected)
                {
                    if (UIManager.Instance.game)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker>().chipHighlight.localPosition = transform.localPosition;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// These methods hide the base ones with new. Because the class re-declares both interfaces,
    /// the event system's interface calls reach these versions, which then run the base hooks.
    /// </summary>
    public new void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
            case UIManager.GameType.TC2:
                // A hovered chip grows to 1.2 only in TC1 and TC2; other game types get no hover
                // scaling.
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
        }
    }

    public new void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // A selected chip keeps its enlarged scale after the pointer leaves.
        if (!selected)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void SelectChip(int chip)
    {
        // Game types not listed here ignore the click entirely.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
            case UIManager.GameType.TC2:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                // This loop assumes every sibling has a HoverButton; the later cases check for it
                // first.
                int count1 = transform.parent.childCount;
                for (int i = 0; i < count1; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                    transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                }
                // For example, clicking a button whose chips is 50 sets curChip to 50 and enlarges
                // only that button.
                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                selected = true;
                break;
            case UIManager.GameType.GameS2W_P:
                transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                // The REMOVE play button is enabled only when at least one seat bet is already
                // recorded.
                if (UIManager.Instance.seatBetDict.Count > 0)
                {
                    UIManager.Instance.EnablePlayButton(ButtonType.REMOVE, true);
                }

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                int count2 = transform.parent.childCount;
                for (int i = 0; i < count2; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    }
                }
                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                // Here selection is shown by moving the GameSpinPrint highlight to the chip's
                // world position, not by scaling.
                UIManager.Instance.game.GetComponent<GameSpinPrint>().chipHighLight.SetActive(true);
                UIManager.Instance.game.GetComponent<GameSpinPrint>().chipHighLight.transform.position = transform.position;
                selected = true;
                break;

            case UIManager.GameType.GameJJ:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                int count = transform.parent.childCount;
                for (int i = 0; i < count; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                }
                UIManager.Instance.curChip = chip;
                // GameJJ leaves the chip at normal scale; the highlight is placed by Update
                // instead.
                transform.localScale = new Vector3(1f, 1f, 1f);
                selected = true;
                break;

            case UIManager.GameType.LC12_1:
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                int count3 = transform.parent.childCount;
                for (int i = 0; i < count3; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                }
                UIManager.Instance.curChip = chip;
                // LC12_1 enlarges only x and y and leaves z at 1.
                transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                selected = true;
                break;
        }

    }
}
