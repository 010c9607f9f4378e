using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameSC scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildSC(SC1.GameSC game)
	{
	}
}
