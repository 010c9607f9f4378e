namespace FC1 {

	/// <summary>
	/// GameFC uses it exactly as GameSC uses SC1.InstructionPanel_SC.
	/// </summary>
	public class InstructionPanel_FC : SC1.InstructionPanel_SC {
	}
}
