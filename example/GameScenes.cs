using System;
using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using UnityEngine;

public static partial class Program
{
	/// <summary>Each game scene: a root holding a Canvas, and under it the game object named as the scene.</summary>
	static void RegisterGameScenes()
	{
		RegisterGame<Game>("Game90", BuildTC);
		RegisterGame<GameSpinPrint>("GameS2WPrint", BuildSTW);
		RegisterGame<GameJoker>("GameJJ", BuildJJ);
		RegisterGame<GameAB>("GameAB", BuildAB);
		RegisterGame<GameLC12>("GameLC12_1", BuildLC12);
		RegisterGame<GameTez>("GameTez", BuildTez);
		RegisterGame<SC1.GameSC>("GameSC", BuildSC);
		RegisterGame<FC1.GameFC>("GameFC", BuildFC);
	}

	static void RegisterGame<T>(string scene, Action<T> build) where T : MonoBehaviour
	{
		Engine.RegisterScene(scene, () =>
		{
			GameObject root = Make(scene + "Canvas");
			root.AddComponent<Canvas>();
			GameObject game = Make(scene, root);
			build(game.AddComponent<T>());
		});
	}

}
