/*
 * Serializable records for past play. GameHistory holds one ticket: its single, double and triple
 * bet lists, group bets, stake, winnings, draw and status fields. Bets and GroupBets are the
 * per-seat entries, and ResultHistory is one draw result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameHistory
{
  public List<Bets> BetS = new List<Bets>();
  public List<Bets> BetD = new List<Bets>();
  public List<Bets> BetT = new List<Bets>();
  public int playedChips;
  public int winChips;
  public bool claimed;
  public int ticketId;
  public string gameId;
  public string luckyNo;
  public int bonusSpinVal;
  public string DrawTime;
  public string ticketTime;
  public bool cancelled;
  public double comm;
  public List<GroupBets> GroupBs;
  /// <summary>
  /// The lists passed in are stored by reference, replacing the empty initial lists, so a null
  /// argument leaves that field null.
  /// </summary>
  public GameHistory(string gId, int playerChip, int winChips, bool claim, int ticketID, List<Bets>
  betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime, bool
  cancelledd, double commision, List<GroupBets> groupB)
  {
    this.GroupBs = groupB;
    this.comm = commision;
    this.cancelled = cancelledd;
    this.ticketTime = tickTime;
    this.gameId = gId;
    this.playedChips = playerChip;
    this.winChips = winChips;
    this.claimed = claim;
    this.ticketId = ticketID;
    this.BetS = betS;
    this.BetD = betD;
    this.BetT = betT;
    this.luckyNo = LNum;
    this.bonusSpinVal = powerS;
    this.DrawTime = drawTime;
  }
}
/// <summary>
/// One bet line: the seat, the chips staked on it and its prize.
/// </summary>
[System.Serializable]
public class Bets
{
  public string seatNo;
  public int chips;
  public double prize;
  public Bets(string seatN, int chips, double pri)
  {
    this.seatNo = seatN;
    this.chips = chips;
    this.prize = pri;
  }
}
/// <summary>
/// Like Bets, but also tagged with the group that placed the bet.
/// </summary>
[System.Serializable]
public class GroupBets
{
  public string groupID;
  public string seatNo;
  public int chips;
  public double prize;
  public GroupBets(string grpID, string seatN, int chips, double pri)
  {
    this.groupID = grpID;
    this.seatNo = seatN;
    this.chips = chips;
    this.prize = pri;
  }
}
/// <summary>
/// All three values are kept as strings, exactly as passed in.
/// </summary>
[System.Serializable]
public class ResultHistory
{
  public string date;
  public string result;
  public string lucky;
  public ResultHistory(string datee, string resultt, string luck)
  {
    this.date = datee;
    this.result = resultt;
    this.lucky = luck;
  }
}
