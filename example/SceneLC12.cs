using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameLC12_1 scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildLC12(GameLC12 game)
	{
	}
}
