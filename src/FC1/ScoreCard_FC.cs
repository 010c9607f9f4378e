namespace FC1 {

	/// <summary>
	/// GameFC uses it exactly as GameSC uses SC1.ScoreCard_SC.
	/// </summary>
	public class ScoreCard_FC : SC1.ScoreCard_SC {
	}
}
