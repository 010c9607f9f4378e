/*
 * Holds one game's record as plain public fields, set once by the constructor from its sixteen
 * arguments and marked serializable so Unity's serializer can handle them.
 */
using System.Collections.Generic;

/// <summary>
/// One played game of the report, with the game's name and the device it was played on.
/// </summary>
[System.Serializable]
public class GameSummaryC
{
  public string gameName;
  public string deviceType;
  public string gameId;
  public int playedChips;
  public int winChips;
  public bool claimed;
  public int ticketId;
  public List<Bets> BetS;
  public List<Bets> BetD;
  public List<Bets> BetT;
  public string luckyNo;
  public int bonusSpinVal;
  public string DrawTime;
  public string ticketTime;
  public bool cancelled;
  public double comm;

  /// <summary>
  /// Some parameter names differ from their fields: playerChip fills playedChips, LNum fills
  /// luckyNo, powerS fills bonusSpinVal and commision fills comm.
  /// </summary>
  public GameSummaryC(string gName, string device, string gId, int playerChip, int winChips, bool claim,
  int ticketID, List<Bets> betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime,
  string tickTime, bool cancelledd, double commision)
  {
    this.gameName = gName;
    this.deviceType = device;
    this.gameId = gId;
    this.playedChips = playerChip;
    this.winChips = winChips;
    this.claimed = claim;
    this.ticketId = ticketID;
    // The three bet lists are stored by reference, not copied, so later changes to the caller's
    // lists show here, and a null list stays null.
    this.BetS = betS;
    this.BetD = betD;
    this.BetT = betT;
    this.luckyNo = LNum;
    this.bonusSpinVal = powerS;
    this.DrawTime = drawTime;
    this.ticketTime = tickTime;
    this.cancelled = cancelledd;
    this.comm = commision;
  }
}
