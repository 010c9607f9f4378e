namespace FC1 {

	/// <summary>
	/// The table's messages: those of Constants.
	/// </summary>
	public class Constants_FC : Constants { }
}
