using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	/// <summary>The GameFC scene: what the game looks up by name or index, and the scene's button wiring.</summary>
	static void BuildFC(FC1.GameFC game)
	{
		GameObject go = game.gameObject;
		game.gameTimeLimit = 90;
		game.wheelController = BuildCardWheel<FC1.WheelController_FC>(go);
		game.betChipsController = BuildChips<FC1.BetChipController_FC>(go);
		game.randButton = BuildRandomButtons(go, 5, 10, 15, 20);
		game.CardSuiteI = new Sprite[4];
		game.betBtnContainer = Make("cards", go).transform;

		// The card seat the game copies 52 times into betBtnContainer and names after its seat.
		GameObject prefabs = Make("prefabs", go);
		GameObject card = Make("card", prefabs);
		card.AddComponent<Image>();
		FC1.Button_FC btn = card.AddComponent<FC1.Button_FC>();
		btn.inputField = Make("inputField", card).AddComponent<InputField>();
		btn.suiteImg = Make("suiteImg", card).AddComponent<Image>();
		btn.valueTxt = MakeText("valueTxt", card);
		btn.valueChipG = BuildChipMarker("chipV", card);
		game.buttonPrefab = card;
		prefabs.SetActive(false);

		game.infoPanel = BuildInfoPanel(go);
	}
}
