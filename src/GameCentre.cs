/*
 * Defines the contract that each game implementation fulfils so a shared caller can drive it. A
 * game is started with Init using its game id, and ClearGame or StopGame ends it. After that, the
 * Update*Response methods hand it parsed server replies. Most of them carry the new balance and
 * the chips in play, so the game can refresh its displays. The properties expose state the caller
 * reads and writes directly: the per-seat bet amounts, the remaining game time, the in-play total
 * and the selected chip value.
 */
using Sfs2X.Entities.Data;

using System.Collections.Generic;

/**
Defines an outer interface thru which all games talk
Very IMPORTANT and MUST not be changed.

Events
1. UpdatePaySlipResponse(string cmd, SFSObject obj)
2. UpdateRandomBetResponse(ISFSArray betsArray,int bal, int betInplay)
3. UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)

*/
public interface GameCentre
{
    // init a game with its game id

    void Init(string gameID);
    void ClearGame();
    /// <summary>
    /// Maps a seat key to the chips currently bet on it.
    /// </summary>
    Dictionary<string, int> seatBetDict { get; set; }
    void UpdateStatusMsg(string msg);
    void UpdateRoomID(string roomid);
    void UpdateInPlayChips(int inp);

    void UpdateBalance(int v);

    /// <summary>
    /// The second argument lets the caller hide the timer instead of showing the value.
    /// </summary>
    void UpdateGameTimer(int i, bool hide);

    int gameTimeR { get; set; }
    int inplay { get; set; }

    int curChip { get; set; }

    void StopGame();
    void GameHistoryItemClicked(string spinHistoryID);

    /// <summary>
    /// Carries everything needed to restore a session: limits for single, double and triple bets,
    /// power-spin state, recent spin history, and whether a game is already running with its
    /// current and next spin ids.
    /// </summary>
    void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,bool powerSpinMode,int powerSpinValue,List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin);
    /// <summary>
    /// Delivers a spin result: the winning number, any win amount and totals, refreshed history and
    /// balance, and the power-spin mode and value for the next round.
    /// </summary>
    void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinA, List<SpinHistory> spinHistory, int bal, string gID,bool powerSpinM, int powerSpinV);
    void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
    /// <summary>
    /// Bet, undo, rebet and random-bet replies pass Sfs2X objects or arrays describing the affected
    /// seats and chips, alongside the updated balance and in-play total.
    /// </summary>
    void UpdateBettingResponse(ISFSObject dt,int bal, int betInplay);
    void UpdateDoubleResponse(int bal, int betInplay, ISFSArray objArray);
    void UpdateClearResponse(int bal,int betInplay);
    void UpdateStopResponse(string cmd, SFSObject obj);
    void UpdateBonusResponse(bool  powerMode, int powerValue);
    void UpdateResetResponse(string roomID, int gameTime,bool powerM,int powerV, string spinID, string nextSpin);
    void UpdateHistoryResponse(string cmd, SFSObject obj);
    void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis);
    void UpdateClaimTicketResponse(string ticketID, int bal);
    void UpdateAutoClaimResponse(string cmd, SFSObject obj);

    void UpdateClaimTodayTicketResponse(string cmd, SFSObject obj);
    void UpdateNotClaimedResponse(string cmd, SFSObject obj);
    void UpdateDeleteResponse(string tid, int balance);

    void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay);
    void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay);
    void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal);
    void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay);
    void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay);
    void UpdatePaySlipResponse(string cmd, SFSObject obj);

    void UpdateBetResponse(int bal, int betInplay);
    void UpdateStopBettingResponse();
    void UpdateBetNotSavedResponse();
    void UpdateTransferPointResponse(int tPoint);
    void UpdateAdjustPointResponse(int aPoint);

    /// <summary>
    /// Lets the caller enable or disable one of the ButtonType controls.
    /// </summary>
    void EnablePlayButton(ButtonType bttonType, bool enable);
    
}
