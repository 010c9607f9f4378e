namespace FC1 {

	/// <summary>
	/// GameFC uses it exactly as GameSC uses SC1.AudioManager_SC.
	/// </summary>
	public class AudioManager_FC : SC1.AudioManager_SC {
	}
}
