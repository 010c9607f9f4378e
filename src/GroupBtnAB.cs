/*
 * Handles a button that stands for a whole row or column of ten bet seats. Seat numbers come from
 * the digit in the object name's second character, the row flag and, in section 3, the tab. They
 * are looked up in the GameAB seat bet dictionary to total the stakes shown in a floating info
 * panel on hover. btnClick sends a group bet through GameAB, and its error callback shows a
 * message box beside the button. A right click collects each seat's last bet into an undo request.
 * Static fields keep the last hovered button so RefreshInfoUI can update its panel without an
 * instance.
 */
using Sfs2X.Entities.Data;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Aptitude;

public class GroupBtnAB : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public GameObject[] groupBtn;
    public Text BalanceChip;
    public GameObject AlertBox;
    public Text AlertMsgTxt;

    public bool DoubleNo;
    public bool row;
    public int section;
    public int tab;
    /// <summary>
    /// Shared by all instances and assigned in Start, so it is set once any group button has
    /// started.
    /// </summary>
    static GameController gameController;
    static int index;
    /// <summary>
    /// Last button whose hover showed the info panel; set in OnPointerEnter and read by
    /// RefreshInfoUI, which returns early while it is null.
    /// </summary>
    static GameObject grpBtnScript;

    /// <summary>
    /// Resolved on every access from UIManager's game object, so it reflects whatever GameAB
    /// component that object holds at the time.
    /// </summary>
    GameAB gameS { get { return UIManager.Instance.game.GetComponent<GameAB>(); } }

    public Sprite enableSprite;
    public Sprite disableSprite;
    public enum ButtonStateG
    {
        ENABLE, DISABLE

    }

    #region UIManager
    /// <summary>
    /// Swaps only the Image sprite; the Button's interactable state is not touched here.
    /// </summary>
    public void UpdateState(ButtonStateG buttonState)
    {

        switch (buttonState)
        {

            case ButtonStateG.ENABLE:
                GetComponent<Image>().sprite = enableSprite;
                break;
            case ButtonStateG.DISABLE:
                GetComponent<Image>().sprite = disableSprite;
                break;


        }
    }
    #endregion

    #region Server Request
    private void Start()
    {
        gameController = GameController.Instance;
        index++;
        // The second child is the hover marker; it starts hidden and is toggled by the pointer
        // enter and exit handlers.
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void btnClick()
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON_AB);
        // The digit in the second character of the object's name identifies the row or column;
        // failures come back through OnError.
        gameS.SendBetArrayRequest(section, row, tab, name.Substring(1, 1), OnError);
    }

    public void OnError(Exception e)
    {
        // Only the two known exception types get a message; any other exception leaves the text
        // empty, but the box is still shown.
        string errorMsg = string.Empty;

        if (e is NotEnoughCoinsException)
        {
            errorMsg = "INSUFFICIENT BALANCE";
        } 
        else if (e is MaxLimitReachedException)
        {
            errorMsg = "LIMIT EXCEEDED";
        }

        GameObject btUI = gameS.totalPlayInfoRUI;
        GameObject insuffBalanceBox = gameS.insuffBalanceBox;
        Vector3 vectorPosition = new Vector3(.5f, .5f);

        // Section 3 buttons open the box to the left (x -0.5) and use the alternate box and info
        // panel; every other section opens to the right.
        if (section == 3)
        {
            vectorPosition = new Vector3(-.5f, .5f);
            insuffBalanceBox = gameS.insuffBalanceBoxR;
            btUI = gameS.totalPlayInfoUI;
        }
        insuffBalanceBox.transform.position = transform.position + vectorPosition;
        insuffBalanceBox.SetActive(true);
        insuffBalanceBox.transform.GetChild(0).GetComponent<Text>().text = errorMsg;
        // The info panel is hidden so it does not overlap the error box.
        btUI.SetActive(false);

        if (e is NotEnoughCoinsException)
        {
            gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }

        if (e is MaxLimitReachedException)
        {
            gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }

    }
    
    public static void RefreshInfoUI()
    {
        if (grpBtnScript == null) {
            return;
        }

        GameObject BtUI = UIManager.Instance.totalPlayInfoRUI;

        // Section 3 uses the plain info panel and every other section the one ending in R,
        // matching OnPointerEnter's choice.
        if (grpBtnScript.GetComponent<GroupBtnAB>().section == 3)
        {
            BtUI = UIManager.Instance.totalPlayInfoUI;
        }

        // Only a panel that is already visible is refreshed; hidden panels stay hidden.
        if (BtUI != null && BtUI.activeSelf)
        {
            int winAmt = grpBtnScript.GetComponent<GroupBtnAB>().GetTotalWinAmt();
            int section = grpBtnScript.GetComponent<GroupBtnAB>().section;

            if (gameController.betPriceMap.ContainsKey(section))
            {
                int ratio = gameController.betPriceMap[section];
            }

            BtUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmt.ToString();
        }
    }

    #endregion

    #region

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
           
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
           
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            
            AudioManager.Instance.PlayMusic(Music.UNDO_AB);
            ISFSArray betArray = new SFSArray();
            string seat = null;
            // Looked up by name on each right click so three-digit seats can be resolved inside
            // their tab.
            tripleNumberPanelSwitch tnps = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();

            // Ten seats per line: a section 2 row with name digit 4 gives "40" to "49", a column
            // gives "04", "14" … "94". In section 3 the tab adds hundreds and the format has three
            // digits, so tab 2, row 4 gives "240" to "249".
            for (int i = 0; i < 10; i++)
            {
                if (row)
                {
                    if (section == 2)
                    {
                        seat = (i + (Convert.ToInt32(name.Substring(1, 1)) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int tabAdder = tab == 0 ? 0 : tab * 100;

                        seat = (tabAdder + (i + (Convert.ToInt32(name.Substring(1, 1)) * 10))).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {
                        seat = ((i * 10) + Convert.ToInt32(name.Substring(1, 1))).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int tabAdder = tab == 0 ? 0 : tab * 100;

                        seat = (tabAdder + ((i * 10) + Convert.ToInt32(name.Substring(1, 1)))).ToString("D3");
                    }
                }

                // Only seats that currently hold a bet are added to the undo request.
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    BetButtonAB b = null;

                    if (GameObject.Find(seat).GetComponent<BetButtonAB>())
                    {
                        b = GameObject.Find(seat).GetComponent<BetButtonAB>();
                    }

                    // A three-digit seat's leading digit is its tab number, and the button is
                    // taken from that tab's InnerFrame child, replacing the result of the name
                    // search.
                    if (seat.Length == 3)
                    {
                        int tabNo = Convert.ToInt32(seat.Substring(0, 1));
                        GameObject BtUI = tnps.GetTabById(tabNo);

                        b = BtUI.transform.Find("InnerFrame/" + seat).GetComponent<BetButtonAB>();
                    }

                    // The amount undone is the seat's most recent bet; an empty history yields 0.
                    int prevBet = b.betHistory.LastOrDefault();
                    ISFSObject o = new SFSObject();
                    o.PutText("seat", seat);
                    o.PutInt("bet", prevBet);
                    betArray.AddSFSObject(o);
                }
            }
            // The request is sent even when no seat in the line had a bet, in which case the array
            // is empty.
            gameS.SendUndoGroupBetRequest(betArray);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Vector3 vectorPosition = new Vector3(.5f, .25f);
        GameObject btUI = gameS.totalPlayInfoRUI;

        transform.GetChild(1).gameObject.SetActive(true);

        // Same side choice as OnError, but the panel sits lower, at a vertical offset of 0.25.
        if (section == 3)
        {
            vectorPosition = new Vector3(-.5f, .25f);
            btUI = gameS.totalPlayInfoUI;
        }

        // While the insufficient-balance box is open, the info panel is suppressed instead of
        // covering it.
        if (gameS.insuffBalanceBox.activeSelf)
        {
            btUI.SetActive(false);
            return;
        }

        int winAmt = GetTotalWinAmt();

        if (btUI == null) {
            return;
        }

        // The panel is shown, and this button recorded for RefreshInfoUI, only when the section
        // has an entry in betPriceMap.
        if (gameController.betPriceMap.ContainsKey(section))
        {
            int ratio = gameController.betPriceMap[section];

            btUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmt.ToString();
            btUI.SetActive(true);
            btUI.transform.position = transform.position + vectorPosition;
            grpBtnScript = gameObject;
        }
    }

    /// <summary>
    /// Sums the stakes of the line's ten seats, built the same way as in OnPointerClick; seats
    /// without a bet add nothing. If two of seats "40" to "49" hold 5 and 10, the result is 15.
    /// </summary>
    public int GetTotalPlayAmt()
    {
        int sum = 0;
        string seat = null;

        for (int i = 0; i < 10; i++)
        {
            seat = null;
            if (row)
            {
                if (section == 2)
                {
                    seat = (i + (Convert.ToInt32(name.Substring(1, 1)) * 10)).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabAdder = tab == 0 ? 0 : tab * 100;

                    seat = (tabAdder + (i + (Convert.ToInt32(name.Substring(1, 1)) * 10))).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {
                    seat = ((i * 10) + Convert.ToInt32(name.Substring(1, 1))).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabAdder = tab == 0 ? 0 : tab * 100;

                    seat = (tabAdder + ((i * 10) + Convert.ToInt32(name.Substring(1, 1)))).ToString("D3");
                }
            }

            if (gameS.seatBetDict.ContainsKey(seat))
            {
                sum += gameS.seatBetDict[seat];
            }
        }

        return sum;
    }

    /// <summary>
    /// Produces the same sum as GetTotalPlayAmt, the total staked on the line's ten seats, which
    /// the hover panel shows as its win text.
    /// </summary>
    public int GetTotalWinAmt()
    {
        int sum = 0;
        string seat = null;

        for (int i = 0; i < 10; i++)
        {
            seat = null;
            if (row)
            {
                if (section == 2)
                {
                    seat = (i + (Convert.ToInt32(name.Substring(1, 1))*10)).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabAdder = tab == 0 ? 0 : tab * 100;

                    seat = (tabAdder + (i + (Convert.ToInt32(name.Substring(1, 1)) * 10))).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {
                    seat = ((i * 10) + Convert.ToInt32(name.Substring(1, 1))).ToString("D2");
                }
                else if (section == 3)
                {
                    int tabAdder = tab == 0 ? 0 : tab * 100;

                    seat = (tabAdder + ((i * 10) + Convert.ToInt32(name.Substring(1, 1)))).ToString("D3");
                }
            }

            GameObject seatt = gameS.GetSeatBySeatNo(seat);

            if (gameS.seatBetDict.ContainsKey(seat))
            {
                sum += gameS.seatBetDict[seat];
            }
        }


        return sum;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.GetChild(1).gameObject.SetActive(false);

        GameObject BtUI = null;
        // Section 2 and any other section use the R panel; section 3 uses the plain one.
        if (section == 2) {
            BtUI = gameS.totalPlayInfoRUI;
        } else if (section == 3) {
            BtUI = gameS.totalPlayInfoUI;
        } else {
            BtUI = gameS.totalPlayInfoRUI;
        }

        if (BtUI == null) {
            return;
        }

        BtUI.SetActive(false);

        GameObject insuffBalanceBox = gameS.insuffBalanceBox;
        Vector3 vectorPosition = new Vector3(.5f, .5f);

        if (section == 3)
        {
            insuffBalanceBox = gameS.insuffBalanceBoxR;
        }

        if (insuffBalanceBox == null) {
            return;
        }

        // Moves the error box back onto the button and hides it, so a message shown by OnError
        // disappears once the pointer leaves.
        insuffBalanceBox.transform.position = transform.position;
        insuffBalanceBox.SetActive(false);
    }

    #endregion
}
