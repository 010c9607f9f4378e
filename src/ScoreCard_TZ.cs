/// <summary>
/// GameTez uses it exactly as GameSC uses SC1.ScoreCard_SC.
/// </summary>
public class ScoreCard_TZ : SC1.ScoreCard_SC
{
}
