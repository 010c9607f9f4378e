namespace FC1 {

	/// <summary>
	/// The table's bet sections; every seat is in section 1.
	/// </summary>
	public enum BetSections {
		SEC1 = 1
	}
}
