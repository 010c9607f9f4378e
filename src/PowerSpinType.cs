/// <summary>
/// Lists power-spin kinds: N, multipliers two to five, NONE.
/// </summary>
public enum PowerSpinType
{
    N, TWOX, THREE_X, FOUR_X, FIVE_X, NONE
}
