/// <summary>
/// Enumerations shared across the game UI: button kinds, sound and visual effect cues, device and
/// spin states, billboard orientation, timer formats and input source.
/// </summary>
public enum ButtonType
{
    REMOVE, EVENS, ODDS, BET, CLEAR, INFO, REPEAT, DOUBLE, TRIPLE
}
public enum Effects
{
    FINAL_NUMBER_LC,
    WIN_JJ,
    PLACE_YOUR_CHIPS,
    PLACE_BETS,
    WHEEL1,
    WHEEL2,
    FINAL_CHANCE,
    WIN,
    COIN_ANIMATION,
    NO_MORE_BET,
    WIN_AB
};

public enum GameDeviceType
{
    PRINT,
    NORMAL
}
/// <summary>
/// SESSION and SPINNING are the two spin phases a game can be in.
/// </summary>
public enum GameSpinState
{
    SESSION,
    SPINNING
}


public enum Music
{
    CHIPS, BUTTON, UNDO, UNDO_AB, CHIPS_AB, BUTTON_AB, INFO_AB, WIN, COUNTDOWN, PLACE_BETS, NO_MORE_BET, WHEEL_SPIN, FINAL_CHANCE, COIN_ANIMATION
}
public enum RenderBillBoardType
{
    Normal,
    Horizontal,
    Vertical
}
/// <summary>
/// SEC shows plain seconds, MIN_SEC shows minutes and seconds.
/// </summary>
public enum TimeFormat
{
    SEC,
    MIN_SEC
}
public enum InputType
{
    Keyboard,
    Mouse
}
