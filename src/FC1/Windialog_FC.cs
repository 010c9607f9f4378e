namespace FC1 {

	/// <summary>
	/// GameFC uses it exactly as GameSC uses SC1.Windialog_SC.
	/// </summary>
	public class Windialog_FC : SC1.Windialog_SC {
	}
}
