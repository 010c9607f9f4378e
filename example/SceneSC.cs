using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameSC scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildSC(SC1.GameSC game)
	{
		GameObject go = game.gameObject;
		game.gameIDMark = "SC";
		game.wheelController = BuildCardWheel<SC1.WheelController_SC>(go);
		game.betChipsController = BuildChips<SC1.BetChipController_SC>(go);
		game.randButton = BuildRandomButtons(go, 4, 6, 8, 10);

		// The chip marker each seat, row and column gets: an Image with the amount text as child 0.
		GameObject prefabs = Make("prefabs", go);
		game.chipVPrefab = BuildChipMarker("chipV", prefabs);
		prefabs.SetActive(false);

		// Seats "00"-"33", rank then suit; child 1 is the card image that shows the bet and the win.
		GameObject cards = Make("cards", go);
		game.betBtnContainer = cards.transform;
		game.betButton = new SC1.Button_SC[16];
		for (int i = 0; i < 16; i++)
		{
			GameObject seat = Make((i / 4) + "" + (i % 4), cards);
			SC1.Button_SC btn = seat.AddComponent<SC1.Button_SC>();
			btn.inputField = Make("inputField", seat).AddComponent<InputField>();
			GameObject card = Make("card", seat);
			card.AddComponent<Image>();
			card.AddComponent<SC1.BtnSpriteChange_SC>();
			game.betButton[i] = btn;
		}

		// Row t holds the seats "0t"-"3t" (a suit), column t the seats "t0"-"t3" (a rank).
		GameObject groups = Make("groups", go);
		game.rowButton = new SC1.GroupBtn_SC[4];
		game.columnButton = new SC1.GroupBtn_SC[4];
		for (int t = 0; t < 4; t++)
		{
			game.rowButton[t] = Make("row" + t, groups).AddComponent<SC1.GroupBtn_SC>();
			game.rowButton[t].row = true;
			game.rowButton[t].tab = t;
			game.columnButton[t] = Make("col" + t, groups).AddComponent<SC1.GroupBtn_SC>();
			game.columnButton[t].tab = t;
		}

		game.infoPanel = BuildInfoPanel(go);
	}

	/// <summary>The wheel with its pointer lights, coin shower and bonus badge.</summary>
	static T BuildCardWheel<T>(GameObject parent) where T : SC1.WheelController_SC
	{
		T wheel = Make("wheel", parent).AddComponent<T>();
		wheel.wheel = Make("cardWheel", wheel.gameObject).transform;
		wheel.highlight = Make("highlight", wheel.gameObject).AddComponent<SC1.Highlight_SC>();
		wheel.highlight.frame = Make("frame", wheel.highlight.gameObject);
		wheel.highlight.HighLightBG = Make("HighLightBG", wheel.highlight.gameObject);
		wheel.coinPS = Make("coinPS", wheel.gameObject).AddComponent<ParticleSystem>();
		wheel.bonusTxt = MakeText("bonusTxt", wheel.gameObject);
		wheel.spinTime = 2f;
		return wheel;
	}

	/// <summary>The chip tray: child i is the chip of chipValues[i] (the given values, else the class's).</summary>
	static T BuildChips<T>(GameObject parent, params int[] values) where T : SC1.BetChipController_SC
	{
		T chips = Make("chips", parent).AddComponent<T>();
		chips.chipValues = values.Length > 0 ? values : chips.chipValues;
		foreach (int value in chips.chipValues)
		{
			Make("chip" + value, chips.gameObject).AddComponent<Button>().gameObject.AddComponent<Image>();
		}
		return chips;
	}

	/// <summary>The random bet buttons, one for each number of seats; the game wires them.</summary>
	static Button[] BuildRandomButtons(GameObject parent, params int[] seats)
	{
		Button[] buttons = new Button[seats.Length];
		for (int i = 0; i < seats.Length; i++)
		{
			buttons[i] = Make("random" + seats[i], parent).AddComponent<Button>();
			buttons[i].gameObject.AddComponent<Image>();
		}
		return buttons;
	}

	static GameObject BuildChipMarker(string name, GameObject parent)
	{
		GameObject chip = Make(name, parent);
		chip.AddComponent<Image>();
		MakeText("value", chip);
		return chip;
	}
}
