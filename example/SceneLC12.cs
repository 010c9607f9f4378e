using Assets.Scripts.Unity_Scripts.GameLC1.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameLC12_1 scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildLC12(GameLC12 game)
	{
		GameObject go = game.gameObject;
		// The icons of the numbers 1 to 12, in order.
		game.numberIcons = new Sprite[12];
		for (int i = 0; i < 12; i++)
		{
			game.numberIcons[i] = new Sprite { name = (i + 1).ToString() };
		}
		// The result rows, latest first: the number's icon and its draw time.
		GameObject history = Make("history", go);
		game.historyImg = new Image[10];
		game.spinTime = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			game.historyImg[i] = Make("historyImg" + i, history).AddComponent<Image>();
			game.spinTime[i] = MakeText("spinTime" + i, history);
		}
		game.infoPanel = BuildInfoPanel(go).gameObject;
	}
}
