using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The Game90 scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildTC(Game game)
	{
		GameObject go = game.gameObject;
		// The triple-number board's tabs, one for each first digit (UIManager.SwitchTab shows tab 0).
		game.rightPanel = Make("rightPanel", go);
		tripleNumberPanelSwitch board = game.rightPanel.AddComponent<tripleNumberPanelSwitch>();
		board.tabs = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			board.tabs[i] = Make("tab" + i, game.rightPanel);
			Make("InnerFrame", board.tabs[i]);
		}
		// The result rows, latest first: the number and its draw time.
		GameObject history = Make("history", go);
		game.historyTxt = new Text[10];
		game.spinTime = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			game.historyTxt[i] = MakeText("historyTxt" + i, history);
			game.spinTime[i] = MakeText("spinTime" + i, history);
		}
		game.infoPanel = BuildInfoPanel(go).gameObject;
	}
}
