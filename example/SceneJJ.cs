using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameJJ scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildJJ(GameJoker game)
	{
		GameObject root = game.gameObject;

		// Seats "00"-"23": rank (J, Q, K) then suit. Child 1: the card; 2/0: the typed amount; 3: the chip marker with its amount.
		GameObject cards = Make("cards", root);
		game.betButton = new ButtonJJ[12];
		for (int i = 0; i < 12; i++)
		{
			GameObject seat = Make((i / 4) + "" + (i % 4), cards);
			ButtonJJ btn = seat.AddComponent<ButtonJJ>();
			seat.AddComponent<Button>().onClick.AddListener(btn.numberSelection);
			Make("label", seat);
			GameObject card = Make("card", seat);
			card.AddComponent<Image>();
			card.AddComponent<SpriteChangeJJ>();
			Make("amount", Make("input", seat)).AddComponent<InputField>();
			GameObject chip = Make("chip", seat);
			chip.AddComponent<Image>();
			MakeText("value", chip);
			game.betButton[i] = btn;
		}

		// Row groups R0-R3 (a suit: seats 0d, 1d, 2d) and column groups C0-C2 (a rank: d0-d3); each wires its own click.
		GameObject groups = Make("groups", root);
		for (int i = 0; i < 7; i++)
		{
			bool row = i < 4;
			GameObject obj = Make((row ? "R" + i : "C" + (i - 4)), groups);
			obj.AddComponent<Button>();
			obj.AddComponent<GroupButtonJJ>().row = row;
		}

		// Chips: siblings under one parent, lowest first (a seat shows the sprite of the highest it reaches); HoverButton wires its own click.
		int[] chipValues = { 10, 20, 50, 100, 500 };
		GameObject chips = Make("chips", root);
		game.selectedChip = new GameObject[chipValues.Length];
		for (int i = 0; i < chipValues.Length; i++)
		{
			game.selectedChip[i] = Make("chip" + chipValues[i], chips);
			game.selectedChip[i].AddComponent<Image>();
			game.selectedChip[i].AddComponent<Button>();
			game.selectedChip[i].AddComponent<HoverButton>().chips = chipValues[i];
		}

		game.infoPanel = BuildInfoPanel(root).gameObject;
	}
}
