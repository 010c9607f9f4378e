/*
 * Formats game tickets into text and prints them through System.Drawing printing; the ticket types
 * are bets placed, reprints, claims and cancellations. CreateData builds header, body and footer
 * strings from a GameHistory according to the print type, using UIManager's current game type to
 * pick names, markers and bet layouts. It calls CreateFile only when UIManager's Print flag is
 * set. CreateFile joins the text, renders a Code 128 barcode of the ticket ID and starts a
 * PrintDocument whose pd_PrintPage handler draws the lines and, for some types, the barcode.
 * CreateReportData follows the same path for free text with pd_PrintReportPage. The readers and PT
 * are fields shared between each starting method and its page handler, so they are set before
 * Print and closed after it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using OnBarcode.Barcode;
using Aptitude;
using System;
using UnityEngine;
using System.Text;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;


public class PrinterJob : MonoBehaviour
{
	/// <summary>
	/// Holds the text of the job in progress; page handlers read it one line at a time, so a job
	/// spanning several pages resumes where the previous page stopped.
	/// </summary>
	StreamReader streamDataReader;
	/// <summary>
	/// Wraps the barcode image bytes; only its BaseStream is used, when pd_PrintPage loads the
	/// image.
	/// </summary>
	StreamReader barcodeReader;
	/// <summary>
	/// ALL_CLAIM, AUTO_CLAIM and CLAIM share one layout in CreateData.
	/// </summary>
	public enum PrintType { ALL_CLAIM, AUTO_CLAIM, BETSAVED, REPRINT, CLAIM, CANCEL}
	/// <summary>
	/// Set by CreateFile before printing so pd_PrintPage can decide whether to draw the barcode.
	/// </summary>
	PrintType PT;
	
	/// <summary>
	/// Reassigned on every line by the page handlers.
	/// </summary>
	Font printFont;
	
	/// <summary>
	/// Returns 0 for text that is not an integer, since TryParse sets its out value to 0 when it
	/// fails.
	/// </summary>
	private int parseInt(string data)
	{
		int value;
		int.TryParse (data, out value);
		return value;
	}
	/// <summary>
	/// Returns the padding written after a seat number or chip count of the given character length:
	/// eight spaces for one character, two fewer for each extra character, none for five, and an
	/// empty string for any other length; e.g. 250 chips (length 3) are followed by four spaces.
	/// </summary>
	private string spacing(int length)
	{
		switch (length)
		{
		case 1: return "        "; 
		case 2: return "      ";
		case 3: return "    ";
		case 4: return "  ";
		case 5: return "";
		}
		return string.Empty;
	}

	#region 5x20 spacing

	/// <summary>
	/// Returns the padding after a card label such as "QD": the J and A labels listed get one space
	/// more than the Q and K labels, and any label not listed, including an empty one, gets none.
	/// </summary>
	private string groupSpacing(string length)
	{
		string data = string.Empty;
		switch (length)
		{
		case "JH": data = "          "; break;
		case "JS": data = "          "; break;
		case "JD": data = "          "; break;
		case "JC": data = "          "; break;

		case "AK": data = "          "; break;
		case "AQ": data = "          "; break;
		case "AJ": data = "          "; break;
		case "AH": data = "          "; break;
		case "AC": data = "          "; break;
		case "AS": data = "          "; break;
		case "AD": data = "          "; break;

		case "QH": data = "         "; break;
		case "QS": data = "         "; break;
		case "QD": data = "         "; break;
		case "QC": data = "         "; break;

			
		case "KH": data = "         "; break;
		case "KS": data = "         "; break;
		case "KD": data = "         "; break;
		case "KC": data = "         "; break;

		}
		return data;

	}
	#endregion

	#region 52Cards spacing

	/// <summary>
	/// Returns the padding after a suit-first label from JJ52ResultProcess: J labels and unlisted
	/// ones such as the number cards 2 to 9 get the widest padding, Q, K and A one space less, and
	/// the three-character 10 labels one less again.
	/// </summary>
	private string groupSpacing52(string length)
	{
		string data = "           ";
		switch (length)
		{

		case "HJ": data = "            "; break;
		case "SJ": data = "            "; break;
		case "DJ": data = "            "; break;
		case "CJ": data = "            "; break;

		case "HQ": data = "           "; break;
		case "SQ": data = "           "; break;
		case "DQ": data = "           "; break;
		case "CQ": data = "           "; break;


		case "HK": data = "           "; break;
		case "SK": data = "           "; break;
		case "DK": data = "           "; break;
		case "CK": data = "           "; break;

		case "HA": data = "           "; break;
		case "SA": data = "           "; break;
		case "DA": data = "           "; break;
		case "CA": data = "           "; break;


		case "H10": data = "          "; break;
		case "S10": data = "          "; break;
		case "D10": data = "          "; break;
		case "C10": data = "          "; break;

		default: data = "            "; break;

		}
		return data;

	}
	#endregion

	/// <summary>
	/// Returns the padding after a group-bet chip count with the given number of digits: from one
	/// to four digits it shrinks by two spaces per digit, five, eight, nine and eleven digits have
	/// their own entries, and other lengths such as six or seven get none.
	/// </summary>
	private string groupBetSpacing(int length)
	{
		string data = string.Empty;
		switch (length)
		{
			case 1: data = "              "; break;
			case 2: data = "            "; break;
			case 3: data = "          "; break;
			case 4: data = "        "; break;
			case 5: data = "         "; break;
			case 11: data = "             "; break;
			case 8: data = "                   "; break;
			case 9: data = "                 "; break;
		}
		return data;
	}

	/// <summary>
	/// Lays out group bets two per row as label, padding, chips, padding, converting each seat code
	/// to a card label with the converter for the current game type.
	/// </summary>
	private string groupBetItems(List<GroupBets> groupBet)
	{
		string data1 = string.Empty;
        string data2 = string.Empty;
		string data3 = string.Empty;
		string data4 = string.Empty;
		string digits = string.Empty;
		// At most 200 group bets are listed; any beyond that are left off the ticket.
		int i = groupBet.Count > 200 ? 200 : groupBet.Count;

		string s52 = string.Empty;
		int l = 0;

		string l1 = string.Empty;
		int r1 = 0;

		for (int j = 0; j < i; j++)
		{
			
			// Only GameJJ, SC1 and FC1 add rows, so for any other game type the result is an empty
			// string.
			switch(UIManager.Instance.gameType )
			{
				case UIManager.GameType.GameJJ :
				s52 = JJResultProcess(groupBet[j].seatNo);
				l = groupBet[j].chips.ToString().Length;
				data1 = "  "+JJResultProcess(groupBet[j].seatNo) + groupSpacing(s52);
				data2 = groupBet[j].chips + groupBetSpacing(l);
				// With an odd count the last row gets blank padding in place of a partner, e.g.
				// three bets give rows (0,1) and (2,blank).
				if (j + 1 < i)
				{
					l1 = JJResultProcess(groupBet[j + 1].seatNo);
					r1 = groupBet[j + 1].chips.ToString().Length;
					data3 = JJResultProcess(groupBet[j + 1].seatNo) + groupSpacing(l1);
					data4 = groupBet[j + 1].chips + groupBetSpacing(r1);
					// Consumes the partner bet, so the loop advances two bets per printed row.
					j++;
				}
				else
				{
					data3 = "          ";
					data4 = "          ";
			}
				digits += data1 + data2 + string.Empty + data3 + data4 + "\n";
				break;
			case UIManager.GameType.SC1 :
				s52 = JJ16ResultProcess(groupBet[j].seatNo);
				l = groupBet[j].chips.ToString().Length;
				data1 = "  "+JJ16ResultProcess(groupBet[j].seatNo) + groupSpacing(s52);
				data2 = groupBet[j].chips + groupBetSpacing(l);
				if (j + 1 < i)
				{
					l1 = JJ16ResultProcess(groupBet[j + 1].seatNo);
					r1 = groupBet[j + 1].chips.ToString().Length;
					data3 = JJ16ResultProcess(groupBet[j + 1].seatNo) + groupSpacing(l1);
					data4 = groupBet[j + 1].chips + groupBetSpacing(r1);
					j++;
				}
				else
				{
					data3 = "          ";
					data4 = "          ";
				}
				digits += data1 + data2 + string.Empty + data3 + data4 + "\n";
				break;
			case UIManager.GameType.FC1 :
				s52 = JJ52ResultProcess(groupBet[j].seatNo);
				l = groupBet[j].chips.ToString().Length;
				// FC1 rows have no two-space indent and use groupSpacing52, because
				// JJ52ResultProcess labels are suit-first and can be three characters long.
				data1 = JJ52ResultProcess(groupBet[j].seatNo) + groupSpacing52(s52);
				data2 = groupBet[j].chips + groupBetSpacing(l);
				if (j + 1 < i)
				{
					l1 = JJ52ResultProcess(groupBet[j + 1].seatNo);
					r1 = groupBet[j + 1].chips.ToString().Length;
					data3 = JJ52ResultProcess(groupBet[j + 1].seatNo) + groupSpacing52(l1);
					data4 = groupBet[j + 1].chips + groupBetSpacing(r1);
					j++;
				}
				else
				{
					data3 = "          ";
					data4 = "          ";
				}
				digits += data1 + data2 + string.Empty + data3 + data4 + "\n";
				break;
			}

		}
		return digits; 
	}

	/// <summary>
	/// Lays out single bets three per row, then appends group bets in the same three-column form;
	/// each column is a seat or label padded by spacing, followed by the chips padded the same way.
	/// </summary>
	private string betItems(List<Bets> bets, List<GroupBets>groupBet)
	{
		string data1 = string.Empty;
		string data2 = string.Empty;
		string data3 = string.Empty;
		string data4 = string.Empty;
		string data5 = string.Empty;
		string data6 = string.Empty;
		string digits = string.Empty;
		// At most 150 single bets are listed.
		int i = bets.Count > 150 ? 150 : bets.Count;
		int l = 0;
		int chipsLength = 0;
		int l1 = 0;
		int chipsLength1 = 0;
		int l2 = 0;
		int chipsLength2 = 0;
		for (int j = 0; j < i; j++)
		{
			l = bets[j].seatNo.Length;
			chipsLength = bets[j].chips.ToString().Length;
			data1 = bets[j].seatNo + spacing(l);
			data2 = bets[j].chips + spacing(chipsLength);
			if (j + 1 < i)
			{
				l1 = bets[j + 1].seatNo.Length;
				chipsLength1 = bets[j + 1].chips.ToString().Length;
				data3 = bets[j + 1].seatNo + spacing(l1);
				data4 = bets[j + 1].chips + spacing(chipsLength1);
				j++;
			}
			else
			{
				data3 = "          ";
				data4 = "          ";
			}

			// Checked again after j may have moved, so a row holds up to three bets; if the second
			// slot was blank, this one is blank too.
			if (j + 1 < i)
			{
				l2 = bets[j + 1].seatNo.Length;
				chipsLength2 = bets[j + 1].chips.ToString().Length;
				data5 = bets[j + 1].seatNo + spacing(l2);
				data6 = bets[j + 1].chips + spacing(chipsLength2);
				j++;
			}
			else
			{
				data5 = "          ";
				data6 = "          ";
			}

			// Five bets, for example, give rows (0,1,2) and (3,4,blank).
			digits += data1 + data2 + string.Empty + data3 + data4 + string.Empty + data5 + data6 + "\n";
		}
		// Group bets start on a fresh row after the single bets and are capped at 200.
		if (groupBet.Count > 0)
		{
			int l3 = 0;
			int chipsLength3 = 0;
			int l4 = 0;
			int chipsLength4 = 0;
			int l5 = 0;
			int chipsLength5 = 0;
			i =  groupBet.Count > 200 ? 200 : groupBet.Count;
			for (int j = 0; j < i; j++)
			{
				// GameJJ, SC1 and FC1 print the converted card label, padded by that label's
				// length; any other game type prints the raw seat number.
				switch(UIManager.Instance.gameType )
				{
					case UIManager.GameType.GameJJ :
					l3 = JJResultProcess(groupBet[j].seatNo).Length;
					break;
					case UIManager.GameType.SC1 :
					l3 = JJ16ResultProcess(groupBet[j].seatNo).Length;
					break;
					case UIManager.GameType.FC1 :
					l3 = JJ52ResultProcess(groupBet[j].seatNo).Length;
					break;
					default: l3 = groupBet[j].seatNo.Length; break;
				}
				chipsLength3 = groupBet[j].chips.ToString().Length;
				switch(UIManager.Instance.gameType )
				{
				case UIManager.GameType.GameJJ :
					data1 = JJResultProcess(groupBet[j].seatNo) + spacing(l3);
					break;
				case UIManager.GameType.SC1 :
					data1 = JJ16ResultProcess(groupBet[j].seatNo) + spacing(l3);
					break;
				case UIManager.GameType.FC1 :
					data1 = JJ52ResultProcess(groupBet[j].seatNo) + spacing(l3);
					break;
				default: data1 = groupBet[j].seatNo + spacing(l3); break;
				}
				data2 = groupBet[j].chips + spacing(chipsLength3);
				if (j + 1 < i)
				{
					switch(UIManager.Instance.gameType )
					{
					case UIManager.GameType.GameJJ :
						l4 = JJResultProcess(groupBet[j + 1].seatNo).Length;
						break;
					case UIManager.GameType.SC1 :
						l4 = JJ16ResultProcess(groupBet[j + 1].seatNo).Length;
						break;
					case UIManager.GameType.FC1 :
						l4 = JJ52ResultProcess(groupBet[j + 1].seatNo).Length;
						break;
					default: l4 = groupBet[j + 1].seatNo.Length; break;
					}
					chipsLength4 = groupBet[j + 1].chips.ToString().Length;
				switch(UIManager.Instance.gameType )
				{
				case UIManager.GameType.GameJJ :
						data3 = JJResultProcess(groupBet[j + 1].seatNo) + spacing(l4);
					break;
				case UIManager.GameType.SC1 :
						data3 = JJ16ResultProcess(groupBet[j + 1].seatNo) + spacing(l4);
					break;
				case UIManager.GameType.FC1 :
						data3 = JJ52ResultProcess(groupBet[j + 1].seatNo) + spacing(l4);
					break;
				default: data3 = groupBet[j + 1].seatNo + spacing(l4); break;
				}

					data4 = groupBet[j + 1].chips + spacing(chipsLength4);
					j++;
				}
				else
				{
					data3 = "          ";
					data4 = "          ";
				}

				if (j + 1 < i)
				{
					switch(UIManager.Instance.gameType )
					{
						case UIManager.GameType.GameJJ :
						l5 = JJResultProcess(groupBet[j + 1].seatNo).Length;
						break;
						case UIManager.GameType.SC1 :
						l5 = JJ16ResultProcess(groupBet[j + 1].seatNo).Length;
						break;
						case UIManager.GameType.FC1 :
						l5 = JJ52ResultProcess(groupBet[j + 1].seatNo).Length;
						break;
						default: l5 = groupBet[j + 1].seatNo.Length; break;
					}
					chipsLength5 = groupBet[j + 1].chips.ToString().Length;
					switch(UIManager.Instance.gameType )
					{
					case UIManager.GameType.GameJJ :
							data5 = JJResultProcess(groupBet[j + 1].seatNo) + spacing(l5);
						break;
					case UIManager.GameType.SC1 :
							data5 = JJ16ResultProcess(groupBet[j + 1].seatNo) + spacing(l5);
						break;
					case UIManager.GameType.FC1 :
							data5 = JJ52ResultProcess(groupBet[j + 1].seatNo) + spacing(l5);
						break;
					default: data5 = groupBet[j + 1].seatNo + spacing(l5); break;
					}
					data6 = groupBet[j + 1].chips+ spacing(chipsLength5);
					j++;
				}
				else
				{
					data5 = "          ";
					data6 = "          ";
				}
				digits += data1 + data2 + string.Empty + data3 + data4 + string.Empty + data5 + data6 + "\n";
			}
		}
		return digits;
	}
	
	/// <summary>
	/// Turns a two-digit code into a rank-suit label: the first digit 0, 1 or 2 gives J, Q or K and
	/// the second 0 to 3 gives H, S, D or C, e.g. "12" becomes "QD". Any other length returns an
	/// empty string, and an unknown digit leaves its half empty.
	/// </summary>
	private static string JJResultProcess(string data)
	{
		string result = string.Empty;
		if (data.Length == 2)
		{
			string d1 = string.Empty;
			string d2 = string.Empty;
			switch (data.Substring(0, 1))
			{
				case "0":
				d1 = "J";
				break;
				case "1":
				d1 = "Q";
				break;
				case "2":
				d1 = "K";
				break;
			}
			switch (data.Substring(1, 1))
			{
				case "0":
				d2 = "H";
				break;
				case "1":
				d2 = "S";
				break;
				case "2":
				d2 = "D";
				break;
				case "3":
				d2 = "C";
				break;
			}
			result = d1 + d2;
		}
		return result;
	}

	
	/// <summary>
	/// Same scheme as JJResultProcess with four ranks: the first digit 0 to 3 gives A, J, Q or K,
	/// e.g. "30" becomes "KH".
	/// </summary>
	private static string JJ16ResultProcess(string data)
	{
		string result = string.Empty;
		if (data.Length == 2)
		{
			string d1 = string.Empty;
			string d2 = string.Empty;
			switch (data.Substring(0, 1))
			{
				case "0":
				d1 = "A";
				break;
				case "1":
				d1 = "J";
				break;
				case "2":
				d1 = "Q";
				break;
				case "3":
				d1 = "K";
				break;
			}
			switch (data.Substring(1, 1))
			{
				case "0":
				d2 = "H";
				break;
				case "1":
				d2 = "S";
				break;
				case "2":
				d2 = "D";
				break;
				case "3":
				d2 = "C";
				break;
			}
			result = d1 + d2;
		}
		return result;
	}

	#region 52 Cards

	/// <summary>
	/// Turns a code into a suit-first label: the first digit gives the suit and the rest the rank,
	/// 0 meaning A up to 12 meaning K. The code needs at least two characters, as both Substring
	/// calls run before any length check.
	/// </summary>
	private static string JJ52ResultProcess(string data)
	{
		string d1 = data.Substring(0, 1);
		string d2 = data.Substring(1, 1);
		// A three-character code takes a two-digit rank, e.g. "011" gives suit H and rank 11, so
		// the label is "HQ".
		if(data.Length == 3)
		{ 
			d2 = data.Substring(1, 2);
		}
		
		switch (d1)
		{
		case "0":
			d1 = "H";
			break;
		case "1":
			d1 = "S";
			break;
		case "2":
			d1 = "D";
			break;
		case "3":
			d1 = "C";
			break;
		}

		// A digit with no case passes through unchanged, and so does a suit digit outside 0 to 3.
		switch (d2)
		{
		case "0":
			d2 = "A";
			break;
		case "1":
			d2 = "2";
			break;
		case "2":
			d2 = "3";
			break;
		case "3":
			d2 = "4";
			break;
		case "4":
			d2 = "5";
			break;
		case "5":
			d2 = "6";
			break;
		case "6":
			d2 = "7";
			break;
		case "7":
			d2 = "8";
			break;
		case "8":
			d2 = "9";
			break;
		case "9":
			d2 = "10";
			break;
		case "10":
			d2 = "J";
			break;
		case "11":
			d2 = "Q";
			break;
		case "12":
			d2 = "K";
			break;
		}
		
		string result = d1 + d2;
		return result;
	}
	#endregion

	/// <summary>
	/// Returns the printed game name for the current game type; TC1 and TC2 share one name and any
	/// unlisted type gives an empty string.
	/// </summary>
	private string GameName()
	{
		string gameName = string.Empty;
		switch (UIManager.Instance.gameType)
		{
			case UIManager.GameType.TC1:
			case UIManager.GameType.TC2: 
				gameName = "Triple Chance"; 
				break;
			case UIManager.GameType.GameS2W_P: 
				gameName = "SPIN 2 WIN"; 
				break;
			case UIManager.GameType.GameJJ: 
				gameName = "JEETO JOKER"; 
				break;
			case UIManager.GameType.AB1: 
				gameName = "DOUBLE CHANCE"; 
				break;
			case UIManager.GameType.LC12_1: 
				gameName = "DHAS KA DHAM"; 
				break;
			case UIManager.GameType.SC1: 
				gameName = "LUCKY CARD"; 
				break;
			case UIManager.GameType.FC1: 
				gameName = "52 SMART CARDS"; 
				break;
			case UIManager.GameType.TEZ1: 
				gameName = "HORSE RACE"; 
				break;
		}
		return gameName;
	}
	#region Barcode ID MARKER

	/// <summary>
	/// Inserts the game marker in the middle of the ID, splitting at half the length rounded down,
	/// e.g. "12345" with marker "JJ" becomes "12JJ345"; an empty marker leaves the ID as it was.
	/// </summary>
	private string ticketIDWithIdMark(string ticketID)
	{
		string id = string.Empty;
		int length = ticketID.Length / 2;
		string id1 = ticketID.Substring(0, length);
		string id2 = ticketID.Substring(length, (ticketID.Length - length));
		id = id1 + gameIDMarker() + id2;
		return id;
	}

	/// <summary>
	/// Returns a short marker per game type, shared by TC1 and TC2; unlisted types return an empty
	/// string.
	/// </summary>
	private static string gameIDMarker()
	{
		string data = string.Empty;
		switch (UIManager.Instance.gameType)
		{
			case UIManager.GameType.TC1:
			case UIManager.GameType.TC2:
				data = "TC";
				break;
			case UIManager.GameType.GameS2W_P:
				data = "SW";
				break;
			case UIManager.GameType.GameJJ:
				data = "JJ";
				break;
			case UIManager.GameType.SC1:
				data = "SC";
				break;
			case UIManager.GameType.FC1:
				data = "FC";
				break;
			case UIManager.GameType.AB1:
				data = "DC";
				break;
			case UIManager.GameType.LC12_1:
				data = "DKD";
				break;
			case UIManager.GameType.TEZ1:
				data = "TZ";
				break;
		}
		return data;
	}
	#endregion

    /// <summary>
    /// Builds the ticket text for one game history and print type, logs it, and prints it through
    /// CreateFile when printing is enabled. The index argument is only passed on to CreateFile.
    /// </summary>
    public void CreateData(GameHistory gameHistory, PrintType pType, int index = 0)
    {
		string header = string.Empty;
		string header2 = string.Empty;
		string data = string.Empty;
		string footer = string.Empty;
		string game = GameName();
		string gameID =  string.Empty;
		GameController cc = GameController.Instance;
		string DrawTime = gameHistory.DrawTime;
		string TicketTime = gameHistory.ticketTime;
		int TicketID = gameHistory.ticketId;
		gameID = gameHistory.gameId;

		string compLn1 = string.Empty; string compLn2 = string.Empty; string compLn3 = string.Empty; string compLn4 = string.Empty;
		// Bets
		string betLn = string.Empty;
		string betLn3 = string.Empty;
List<Bets> bets = new List<Bets> ();
		List<GroupBets> groupBets = new List<GroupBets>();
		string lucky = gameHistory.luckyNo;
		int play = gameHistory.playedChips;
		int ctotal = gameHistory.winChips;
		// The two header lines are the same on every print type.
		header = "              For Amusement Only\n";
		header2 = "\t    KHELO JEETO\n";
		switch (pType)
		{
			case PrintType.BETSAVED:
				compLn1 = "GAME NAME : " + game + " \nTerminal : " + cc.userName + "\nGame ID : " + gameID + "\nTicket ID: " + TicketID + "\n";
				// Single bets are gathered in the order BetS, BetD, BetT, and group bets
				// separately, to feed the layout helpers.
				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					bets.Add(gameHistory.BetS[i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					bets.Add(gameHistory.BetD[i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					bets.Add(gameHistory.BetT[i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					groupBets.Add(gameHistory.GroupBs[i]);
				}

                // GameJJ, SC1 and FC1 list only group bets in two columns; every other game type
                // lists single bets and then group bets in three columns.
                switch(UIManager.Instance.gameType )
                {
                    default: 
                        betLn = "Draw Time : " + DrawTime + "\nTicket Time : " + TicketTime + "\nTotal Point : " + play +
                                "\nItem   point  Item   point  Item   point\n" +
                                 betItems(bets,groupBets)+"\n";
					break;
                    case UIManager.GameType.SC1 :
                    case UIManager.GameType.FC1 :
                    case UIManager.GameType.GameJJ:
                        betLn = "Draw Time : " + DrawTime + "\nTicket Time : " + TicketTime + "\nTotal Point : " + play +
                                "\nItem        point        Item        point\n" +
                                 groupBetItems(groupBets)+"\n";
					break;

                }
            

                data = compLn1 + betLn + "\n";
                // The footer shows the ticket ID with the game marker inserted, while the barcode
                // in CreateFile encodes the plain ID.
                footer = "          " + ticketIDWithIdMark(TicketID.ToString())+ "\n         **Ticket not for sale**";
                break;
			case PrintType.CANCEL:
				compLn1 = "          CANCEL TICKET\nGAME NAME : " + game + "\nPLAYER NAME : " + cc.userName + "\nGAME ID : " + gameID + "\nTICKET ID: " + TicketID + "\n";
				betLn = "DRAW TIME : " + DrawTime + "\nTotal Point : " + play + "\n";
				// Stamped with the local clock when the text is built, in the general short date
				// and time format.
				footer = "Cancel Time : \n" + DateTime.Now.ToString("g") + "\n";
				data = compLn1 + betLn;
				break;
			case PrintType.ALL_CLAIM:
			case PrintType.AUTO_CLAIM:
			case PrintType.CLAIM:
				// All three claim types print played and won chips, with no bet list and no
				// barcode.
				compLn1 = "          CLAIM TICKET\nGAME NAME : " + game + " \nPLAYER NAME : " + cc.userName + "\nGAME ID : " + gameID + "\n";
				betLn = "TICKET ID: " + TicketID + "\nDRAW TIME : " + DrawTime + "\nPLAY POINTS : " + play +
				                     "\nCLAIM POINTS : " + ctotal + "\n";
				data = compLn1 + betLn;
				footer = "Claim Time : \n" + DateTime.Now.ToString("g") + "\n";
				break;
			case PrintType.REPRINT:
				compLn1 = "Game Name : " + game + " \nTerminal : " + cc.userName + "\nGame ID : " + gameID + "\nTicket ID: " + TicketID 
					+ "\n";
				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					bets.Add(gameHistory.BetS[i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					bets.Add(gameHistory.BetD[i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					bets.Add(gameHistory.BetT[i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					groupBets.Add(gameHistory.GroupBs[i]);
				}


				switch(UIManager.Instance.gameType )
				{
				default: 
					betLn = "Draw Time : " + DrawTime + "\nTicket Time : " + TicketTime + "\nTotal Point : " + play +
						"\nItem   point   Item   point  Item   point\n" +
						betItems(bets,groupBets)+"\n";
					break;
				case UIManager.GameType.SC1 :
				case UIManager.GameType.FC1 :
				case UIManager.GameType.GameJJ:
					betLn = "Draw Time : " + DrawTime + "\nTicket Time : " + TicketTime + "\nTotal Point : " + play +
						"\nItem        point        Item        point\n" +
						groupBetItems(groupBets)+"\n";
					break;
					
				}

				// A reprint lists bets like BETSAVED but adds the time of the copy and a duplicate
				// marker in the footer.
				betLn3 = "Duplicate Copy Time : \n" + DateTime.Now.ToString("g") + "\n";
				
				footer = "          " + ticketIDWithIdMark(TicketID.ToString())+ "\n         **Ticket not for sale**\n          *DUPLICATE COPY*\n";
				data = compLn1 + betLn + betLn3 + "          \n";
				
				break;
		}

        // The full text is logged whether or not the Print flag is set.
        Debug.Log(header + header2 + data + footer);
        if (UIManager.Instance.Print)
        {
            CreateFile(header, header2, data, footer, TicketID, index, pType);
        }

    }
    /// <summary>
    /// Encodes the text as UTF-8 bytes in a memory stream, which the StreamReaders built on it read
    /// back as text.
    /// </summary>
    public Stream GenerateStreamFromString(string s)
    {
        return new MemoryStream(Encoding.UTF8.GetBytes(s));
    }
    /// <summary>
    /// Prints free text with pd_PrintReportPage; the handler reads streamDataReader, so the field
    /// is set before Print and closed in the finally block after it.
    /// </summary>
    public void CreateReportData(string data)
    {

        try
        {
            string source = data;
            streamDataReader = new StreamReader(GenerateStreamFromString(source));
            try
            {
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(pd_PrintReportPage);
                pd.Print();
            }
            finally
            {
                streamDataReader.Close();
            }
        }
        catch (Exception ex)
        {
            // Errors from building or printing are logged and not rethrown, so callers get no
            // failure signal.
            Debug.Log(ex.Message);
        }
    }
    /// <summary>
    /// Joins the ticket text, prepares the barcode and prints on the default printer through
    /// pd_PrintPage. Any exception is logged and not rethrown.
    /// </summary>
    public void CreateFile(string header, string header2, string data, string footer, int tickID, int index, PrintType pType)
	{
		try
		{
			string source = string.Empty;
			// Stored in the field so pd_PrintPage, which receives only the print event, can choose
			// whether to draw the barcode.
			PT = pType;
			switch (PT)
			{
				case PrintType.BETSAVED:
				case PrintType.REPRINT:
					// Only these two types get the extra line breaks, matching the two types for
					// which pd_PrintPage draws a barcode.
					source = header + header2 + data + "\n\n\n\n\n" + footer;
					break;
				default:
					source = header + header2 + data + footer;
					break;
			}
			streamDataReader = new StreamReader(GenerateStreamFromString(source));

			// Configures a Code 128 barcode measured in pixels at 96 dpi, 1.5 pixels per module
			// and 40 pixels tall, with no margins and no text under the bars.
			Linear barCode = new Linear();
			barCode.Type = BarcodeType.CODE128;
			barCode.Data = tickID.ToString();
			barCode.ShowText = false;
			barCode.N = 3.0f;   
			barCode.UOM = OnBarcode.Barcode.UnitOfMeasure.PIXEL;
			barCode.X = 1.5f;
			barCode.Y = 40;
			barCode.LeftMargin = 0.0f;
			barCode.RightMargin = 0.0f;
			barCode.TopMargin = 0.0f;
			barCode.BottomMargin = 0.0f;
			barCode.Resolution = 96; //dpi
			barCode.Rotate = OnBarcode.Barcode.Rotate.Rotate0;
			// The image bytes are wrapped in a reader only so that pd_PrintPage can reach them
			// through BaseStream.
			byte[] imageBytes = barCode.drawBarcodeAsBytes();
			Stream stream = new MemoryStream(imageBytes);
			barcodeReader = new StreamReader(stream);

			try
			{
				// A new PrintDocument targets the system's default printer with default page
				// settings.
				PrintDocument pd = new PrintDocument();
				pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                pd.Print();
			}
			finally
			{
				// Both readers are closed once Print returns, even when printing throws.
				streamDataReader.Close();
				barcodeReader.Close();
			}
		}
		catch(Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// Prints one page of streamDataReader text and tells the print system whether another page
	/// follows.
	/// </summary>
	private void pd_PrintReportPage(object sender, PrintPageEventArgs ev)
	{
		float linesPerPage = 0.0f;
		float yPos = 0.0f;
		int count = 0;
		// The offsets pull the text up and left of the page margins.
		float leftMargin = ev.MarginBounds.Left - 90;
		float topMargin = ev.MarginBounds.Top - 100;
		string line = null;
		
		printFont = new Font("Arial", 8);
		// The page's line count comes from the 8-point font height, even though one line per page
		// is drawn larger.
		linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
		// The count test comes first, so stopping at a full page does not read, and so does not
		// lose, a line meant for the next page.
		while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
		{
			yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
			// The second line of each page is drawn in 15-point bold and takes two line slots, so
			// the line after it starts lower; on a first page that line is the second header line.
			if (count == 1)
			{
				printFont = new Font("Arial", 15, FontStyle.Bold);
				count++;
			}
			else
			{
				printFont = new Font("Arial", 8, FontStyle.Regular);
			}
			ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
			printFont = new Font("Arial", 8);
			count++;
		}
		yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
		// line is null only when the text ran out, so any other exit asks for another page.
		if (line != null)
		{
			ev.HasMorePages = true;
		}
		else
		{
			ev.HasMorePages = false;
		}
	}
	/// <summary>
	/// Draws one ticket page the same way as pd_PrintReportPage, then adds the barcode below the
	/// text on bet and reprint tickets.
	/// </summary>
	private void pd_PrintPage(object sender, PrintPageEventArgs ev)
	{
		float linesPerPage = 0.0f;
		float yPos = 0.0f;
		int count = 0;
		float leftMargin = ev.MarginBounds.Left - 90;
		float topMargin = ev.MarginBounds.Top - 100;
		string line = null;
		
		printFont = new Font("Arial", 8);
		linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
		while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
		{
			yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
			if (count == 1)
			{
				printFont = new Font("Arial", 15, FontStyle.Bold);
				count++;
			}
			else
			{
				printFont = new Font("Arial", 8, FontStyle.Regular);
			}
			ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
			printFont = new Font("Arial", 8);
			count++;
		}
		// yPos is the slot just after the last printed line, and the barcode is placed relative to
		// it.
		yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
		if (line != null)
		{
			ev.HasMorePages = true;
		}
		else
		{
			ev.HasMorePages = false;
		}
		switch (PT)
		{
			case PrintType.BETSAVED: 
			case PrintType.REPRINT:
				// The barcode is placed 80 units above where the text ended, in the blank gap
				// added before the footer. It is drawn only on bet and reprint tickets, on their
				// last page.
				if (!ev.HasMorePages)
				{
					// The image is read from the barcode bytes and disposed right after drawing; x
					// is -10, left of the page origin.
					using (Image barcode = Image.FromStream(barcodeReader.BaseStream))
					{
						ev.Graphics.DrawImage(barcode, -10, yPos - 80);
					}
				}
				break;
		}
	}
}
