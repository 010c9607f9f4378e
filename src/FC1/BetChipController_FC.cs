namespace FC1 {

	/// <summary>
	/// GameFC uses it exactly as GameSC uses SC1.BetChipController_SC.
	/// </summary>
	public class BetChipController_FC : SC1.BetChipController_SC {
	}
}
