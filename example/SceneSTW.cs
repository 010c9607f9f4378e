using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameS2WPrint scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildSTW(GameSpinPrint game)
	{
		GameObject root = game.gameObject;
		GameObject prefabs = Make("prefabs", root);
		prefabs.SetActive(false);

		// The wheel: its centre wheel's child 0 turns (Animator) and shows the power badge (Image).
		GameObject wheelObj = Make("wheel", root);
		game.wheel = wheelObj.AddComponent<WheelSTW>();
		game.wheel.centerWheel = Make("centerWheel", wheelObj);
		GameObject inner = Make("innerWheel", game.wheel.centerWheel);
		inner.AddComponent<Animator>();
		inner.AddComponent<Image>();
		inner.AddComponent<InnerWheelSTW>();
		game.wheel.powerValSprite = new Sprite[5];
		game.wheel.coinPSPrefab = Make("coinPS", prefabs);
		game.wheel.coinPSPrefab.AddComponent<ParticleSystem>();

		game.highlight = Make("highlight", root).AddComponent<HighlightSTW>();
		game.highlight.frame = Make("frame", game.highlight.gameObject);
		game.highlight.frame.AddComponent<Image>();
		game.highlight.frame.AddComponent<Animator>();

		// Chips: siblings under one parent, lowest first; HoverButton wires its own click.
		int[] chipValues = { 10, 20, 50, 100, 500 };
		GameObject chips = Make("chips", root);
		game.selectedChip = new GameObject[chipValues.Length];
		for (int i = 0; i < chipValues.Length; i++)
		{
			game.selectedChip[i] = Make("chip" + chipValues[i], chips);
			game.selectedChip[i].AddComponent<Button>();
			game.selectedChip[i].AddComponent<HoverButton>().chips = chipValues[i];
		}

		// Random bets on 4, 6, 8 and 10 numbers; the game wires them.
		game.randButtons = BuildRandomButtons(root, 4, 6, 8, 10);

		game.infoPanel = BuildInfoPanel(root).gameObject;
	}
}
