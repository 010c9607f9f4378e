using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The Game90 scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildTC(Game game)
	{
	}
}
