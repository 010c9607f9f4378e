/// <summary>
/// GameTez uses it exactly as GameSC uses SC1.AudioManager_SC.
/// </summary>
public class AudioManager_TZ : SC1.AudioManager_SC
{
}
