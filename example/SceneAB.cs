using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameAB scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildAB(GameAB game)
	{
	}
}
