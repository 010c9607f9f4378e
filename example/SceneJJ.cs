using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameJJ scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildJJ(GameJoker game)
	{
	}
}
