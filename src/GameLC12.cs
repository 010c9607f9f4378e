using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

namespace Assets.Scripts.Unity_Scripts.GameLC1.Scripts
{
    /// <summary>
    /// The twelve-number game (room LC12_1, scene GameLC12_1): numbers "1"-"12", each shown by its
    /// icon, numberIcons[n - 1]. The round, timer, result, history, tickets and messages run as in
    /// the other games; the scene holds no seat board.
    /// </summary>
    public class GameLC12 : MonoBehaviour, GameCentre
    {
        GameState gameState;
        int gameTime;
        public int curChip { get; set; }
        public int inPlay { get; set; }
        int GameCentre.inplay { get { return inPlay; } set { inPlay = value; } }

        public int gameTimeR { get { return gameTime; } set { gameTime = value; } }

        public Dictionary<string, int> seatBetDict { get; set; }

        // The icons of the numbers 1 to 12, in order.
        public Sprite[] numberIcons;

        public Button infoBtn;

        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public Text nextSpin;
        public Text winTxt;
        public Image resultImg;
        public Image timerBg;

        // Latest result first; each row shows the number's icon and its draw time.
        public Image[] historyImg;
        public Text[] spinTime;

        public GameObject infoPanel;

        private readonly object lock_ = new object();

        List<SpinHistory> spinHistory = new List<SpinHistory>();
        IEnumerator countdownTimerCo;
        IEnumerator waitForGame;

        public void Init(string gid)
        {
            AudioManager.Instance.Mute(false);
            seatBetDict = new Dictionary<string, int>();
            infoPanel.SetActive(false);

            infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
            });
            EnablePlayButton(ButtonType.INFO, false);

            resultImg.enabled = false;
            winTxt.text = string.Empty;
            UpdateInPlayChips(0);
            UpdateStatusMsg(string.Empty);
        }

        Sprite NumberIcon(string luckyNo)
        {
            return numberIcons[int.Parse(luckyNo) - 1];
        }

        void ShowResult(string luckyNo)
        {
            resultImg.sprite = NumberIcon(luckyNo);
            resultImg.enabled = true;
        }

        public void EnablePlayButton(ButtonType bttonType, bool enable)
        {
            switch (bttonType)
            {
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
            }
        }

        void StartBetting()
        {
            gameState = GameState.COUNTDOWN;
            AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
            UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Betting closes: chips not saved as a ticket go back to the balance, and the info panel
        /// and close button stay shut until the result.
        /// </summary>
        void StopBetting()
        {
            gameState = GameState.STOP_BETTING;
            ReturnInPlay();
            if (infoPanel.activeSelf)
            {
                infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
            }
            EnablePlayButton(ButtonType.INFO, false);
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
            AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
            UpdateStatusMsg(Constants.NO_MORE_PLAY);
        }

        void ReturnInPlay()
        {
            GameController.Instance.balance += inPlay;
            inPlay = 0;
            seatBetDict.Clear();
            UpdateBalance(GameController.Instance.balance);
            UpdateInPlayChips(inPlay);
        }

        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && (gameState == GameState.COUNTDOWN || gameState == GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1, false);

                if (gameTime == 15 && gameState == GameState.COUNTDOWN)
                {
                    AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                    UpdateStatusMsg(Constants.LAST_CHANCE);
                }

                if (gameTime <= 5 && gameState == GameState.COUNTDOWN)
                {
                    StopBetting();
                }

                if (gameTime <= 0)
                {
                    gameState = GameState.STOP_COUNTDOWN;
                }
            }
        }

        public void UpdateGameTimer(int seconds, bool hide)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0) gameTime = 0;
            }
            if (!hide)
            {
                UpdateTimer(gameTime);
            }
        }

        void UpdateTimer(int sec)
        {
            txtTimer.text = sec.ToString("D2");
            timerBg.fillAmount = sec / 90f;
        }

        public void UpdateInitResponse(int balance, int inplay, string roomID, int gTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
        {
            gameTime = gTime;
            UpdateSpinHistory(spinHistory);
            ShowSpinHistory();
            if (spinHistory.Count > 0)
            {
                ShowResult(spinHistory[0].luckyNo);
            }

            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateSpinID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);
            this.nextSpin.text = nextSpin;

            // Joining with five seconds or less left puts the player straight into STOP_BETTING.
            if (gameTime <= 5)
            {
                StopBetting();
            }
            else
            {
                StartBetting();
            }

            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, hasWin, winAmount, bal);
            StartCoroutine(waitForGame);
        }

        /// <summary>
        /// The result arrives before the local clock has run out; it is shown once the countdown
        /// reaches zero.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, bool hasWin, int winAmount, int bal)
        {
            while (gameTime > 0)
            {
                yield return null;
            }

            gameState = GameState.SHOWING_RESULT;
            AudioManager.Instance.PlayEffects(Effects.FINAL_NUMBER_LC);
            ShowResult(lucky);
            ShowSpinHistory();
            UpdateBalance(bal);
            if (hasWin)
            {
                winTxt.text = winAmount.ToString();
                AudioManager.Instance.PlayEffects(Effects.WIN);
                UpdateStatusMsg(Constants.YOU_WIN);
            }
            else
            {
                winTxt.text = string.Empty;
                UpdateStatusMsg(Constants.GOOD_LUCK_NEXT);
            }
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        public void UpdateResetResponse(string roomID, int gTime, bool powerM, int powerV, string spinID, string nextSpin)
        {
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            gameTime = gTime;
            inPlay = 0;
            seatBetDict.Clear();
            UpdateRoomID(roomID);
            UpdateSpinID(spinID);
            this.nextSpin.text = nextSpin;
            winTxt.text = string.Empty;
            UpdateTimer(gameTime);
            UpdateInPlayChips(inPlay);
            UpdateBalance(GameController.Instance.balance);
            GameController.Instance.lagProcessed = false;
            StartBetting();

            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        void UpdateSpinID(string spinID)
        {
            // "LC" goes in the middle of the id, as GameAB does with "AB": "1234" becomes "12LC34".
            int n = spinID.Length / 2;
            GameController.Instance.spinID = spinID.Substring(0, n) + "LC" + spinID.Substring(n);
        }

        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int len = roomid.Length / 2;
                roomid = roomid.Substring(0, len) + "LC" + roomid.Substring(len);
            }
            else
            {
                roomid += "LC";
            }
            txtRoomID.text = roomid;
        }

        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistory = new List<SpinHistory>(dt);
        }

        void ShowSpinHistory()
        {
            for (int i = 0; i < historyImg.Length; i++)
            {
                bool has = i < spinHistory.Count;
                if (has) historyImg[i].sprite = NumberIcon(spinHistory[i].luckyNo);
                historyImg[i].enabled = has;
                spinTime[i].text = has ? spinHistory[i].drawTime : string.Empty;
            }
        }

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        public void UpdateInPlayChips(int inp)
        {
            txtInPlay.text = Convert.ToString(inp);
        }

        public void UpdateBalance(int bal)
        {
            UIManager.Instance.UpdateBalance(bal);
        }

        public void GameHistoryItemClicked(string a)
        {
            infoPanel.GetComponent<InfoPanel>().GHClicked(a);
        }

        public void StopGame()
        {
            gameState = GameState.STOP_COUNTDOWN;
        }

        public void ClearGame()
        {
            spinHistory.Clear();
            ShowSpinHistory();
            seatBetDict.Clear();
            resultImg.enabled = false;
            winTxt.text = string.Empty;
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            }
            else
            {
                // The saved chips belong to the ticket now, so they leave in-play without a refund.
                seatBetDict.Clear();
                inPlay = 0;
                UpdateInPlayChips(inPlay);
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
                if (UIManager.Instance.Print)
                {
                    UIManager.Instance.printjob.CreateData(ticketData, PrinterJob.PrintType.BETSAVED, 0);
                }
            }
            UpdateBalance(balance);
        }

        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.INVALID_CLAIM);
            }
            else
            {
                UpdateBalance(bal);
                UpdateStatusMsg(Constants.TICKET_CLAIMED);
                if (UIManager.Instance.Print && UIManager.Instance.claimPrint)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
        }

        public void UpdateDeleteResponse(string tid, int balance)
        {
            if (tid == "0")
            {
                UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
            }
            else
            {
                UpdateBalance(balance);
                UpdateStatusMsg(Constants.TICKET_CANCELED);
                if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
                if (UIManager.Instance.Print && UIManager.Instance.cancelPrint)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printjob.CreateData(gh, PrinterJob.PrintType.CANCEL, 0);
                        }
                    }
                }
            }
        }

        public void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj)
        {
            if (obj.ContainsKey("balance"))
            {
                GameController.Instance.balance = (int)obj.GetLong("balance");
            }
            UpdateBalance(GameController.Instance.balance);
            UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
        }

        public void UpdateAutoClaimResponse(string cmd, SFSObject obj)
        {
            UpdateStatusMsg(obj.GetBool("auto_claim") ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED");
        }

        public void UpdateHistoryResponse(string cmd, SFSObject obj)
        {
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            if (infoPanel.activeSelf) infoPanel.GetComponent<InfoPanel>().OnUnclaimedPressed(false);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
            infoPanel.GetComponent<InfoPanel>().OnPayCheckPressed();
        }

        public void UpdateStopResponse(string cmd, SFSObject obj)
        {
            StopGame();
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
        }

        public void UpdateStopBettingResponse()
        {
            if (gameState == GameState.COUNTDOWN)
            {
                StopBetting();
            }
        }

        public void UpdateBetNotSavedResponse()
        {
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            ReturnInPlay();
        }

        public void UpdateBetResponse(int bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray objArray)
        {
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClearResponse(int bal, int betInplay)
        {
            seatBetDict.Clear();
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
        {
            seatBetDict.Remove(seatNo);
            if (lastBet > 0) seatBetDict.Add(seatNo, lastBet);
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
        {
            UpdateSeats(seatsChipsArr, bal, betInplay);
        }

        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
        {
            UpdateSeats(bets, bal, betInplay);
        }

        public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
        {
            UpdateSeats(undobets, bal, betInplay);
        }

        public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
        {
            UpdateSeats(betsArray, bal, betInplay);
        }

        /// <summary>
        /// Takes the server's chips for each listed seat ({seat, bet}); a seat at 0 is dropped.
        /// </summary>
        void UpdateSeats(ISFSArray bets, int bal, int betInplay)
        {
            if (bets != null)
            {
                foreach (ISFSObject obj in bets)
                {
                    string seat = obj.GetText("seat");
                    int bet = obj.GetInt("bet");
                    seatBetDict.Remove(seat);
                    if (bet > 0) seatBetDict.Add(seat, bet);
                }
            }
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdateAdjustPointResponse(int data)
        {
            // As in GameAB: taken from the balance, or from balance and in-play once the chips in
            // play are returned; when neither covers it nothing is taken.
            if (GameController.Instance.balance < data && GameController.Instance.balance + inPlay >= data)
            {
                UIManager.Instance.ShowAlertDialog("Insufficient Balance..\nContact admin.");
                ReturnInPlay();
            }
            if (GameController.Instance.balance >= data)
            {
                GameController.Instance.balance -= data;
            }
            UpdateBalance(GameController.Instance.balance);
            UpdateStatusMsg("Rs." + data + " has been deducted from your balance.");
        }

        public void UpdateTransferPointResponse(int data)
        {
            GameController.Instance.balance += data;
            UpdateBalance(GameController.Instance.balance);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }
    }
}
