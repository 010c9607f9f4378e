/*
 * Shared text for alerts and status labels: fixed English messages about points, network, bets,
 * passwords, sign-up, round state and tickets. Every member is a static string, read by name
 * without an instance.
 */
using UnityEngine;

public class Constants {
    /// <summary>
    /// Plain static fields rather than const or readonly, so any code may overwrite a message and
    /// every later reader sees the change.
    /// </summary>
    public static string NOT_ENOUGH_POINTS = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT";
    public static string NOT_ENOUGH_POINTS_ADMIN = "PLEASE TOP UP YOUR ACCOUNT";
    public static string CONNECTION_ERROR = "Network Connectivity Error..!";
    public static string SLOW_NETWORK = "Slow Internet Connection";
    /// <summary>
    /// Marked internal, unlike most members, so only code in the same assembly can read the bet and
    /// good-luck messages.
    /// </summary>
    internal static string BET_ACCEPTED = "Your bet has been Accepted";
    internal static string BET_NOT_ACCEPTED = "Your bet has been not Accepted";
    public static string PASSWORD_CHANGED_MSG = "Your password has been changed SUCCESSFULLY!";
    public static string PASSWORD_CHANGED_INVALID = "Please check your current password!";
    public static string PASSWORD_CHANGED_CONF_INVALID = "Confirm password is not same as current password!";
    public static string PASSWORD_CHANGED_EMPTY = "Password can't be empty!";
    /// <summary>
    /// Shares its name with an Effects value, but this is display text, not a sound cue.
    /// </summary>
    public static string PLACE_YOUR_CHIPS = "Place your chips";
    public static string NO_MORE_PLAY = "No More Play";
    public static string SIGNUP_EMPTY_USERNAME = "Please Enter Username";
    public static string SIGNUP_INVALID_DOB = "Enter valid Date of Birth";
    public static string SIGNUP_EMPTY_EMAIL = "Email should not be empty";
    public static string SIGNUP_INVALID_EMAIL = "Enter valid Email";
    public static string SIGNUP_LOGGING_IN = "Logging In.....";
    public static string YOU_WIN = "YOU WIN";
    public static string MAX_LIMIT_REACHED = "Maximum bet limit reached";
    public static string NO_RESULT = "RESULT NOT DECLARED YET";
    public static string LAST_CHANCE = "LAST CHANCE";
    public static string ALL_TICKETS_CLAIMED = "ALL TICKETS CLAIMED";
    /// <summary>
    /// Ends with a colon and a space, so appending an ID reads as "YOUR BET HAS BEEN ACCEPTED WITH
    /// ID: 1234".
    /// </summary>
    public static string TICKET_SAVED = "YOUR BET HAS BEEN ACCEPTED WITH ID: ";
    public static string TICKET_SAVED_FAILED = "FAILED TO SAVE BET";
    public static string TICKET_CANCEL_FAILED = "TICKET CANCEL FAILED";
    public static string INVALID_CLAIM = "INVALID CLAIM";
    public static string TICKET_REPRINT_FAIL = "TICKET REPRINT FAILED";
    public static string TICKET_PRINT_FAIL = "TICKET PRINT FAILED";
    public static string TICKET_CANCELED = "TICKET CANCELED";
    public static string TICKET_CLAIMED = "TICKET CLAIM SUCCESSFULL";
    internal static string GOOD_LUCK_NEXT = "Good luck next time";
    public static string LAST_SPIN_CANT_CLAIM = "LAST SPIN WIN AMOUNT CAN'T BE CLAIMED";
    public static string AUTO_CLAIM_SUCCESS = "AUTO CLAIM SUCCESSFULL";


}
