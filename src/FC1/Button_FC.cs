using UnityEngine;
using UnityEngine.UI;

namespace FC1 {

	/// <summary>
	/// Card seat on buttonPrefab: SC1.Button_SC betting at GameFC. suiteImg and valueTxt show the
	/// card; valueChipG shows only while the seat holds chips, and the background turns to the bet
	/// sprite.
	/// </summary>
	public class Button_FC : SC1.Button_SC {

		public Image suiteImg;
		public Text valueTxt;

		GameFC gameS { get { return UIManager.Instance.game.GetComponent<GameFC>(); } }

		protected override void Register() {
			GameFC.betButtons.Add(this);
		}

		protected override void Bet() {
			gameS.SendBetRequest(seat, OnError);
		}

		protected override void Bet(int chips) {
			gameS.SendBetRequest(seat, chips, OnError);
		}

		protected override void Undo(int chips) {
			gameS.SendClearSingleBetRequest(chips, seat);
		}

		protected override void Show(int chip) {
			valueChipG.SetActive(chip > 0);
			chipTxt.text = chip > 0 ? chip.ToString() : "Play";
			GetComponent<Image>().sprite = chip > 0 ? gameS.betButtonBg : gameS.normalButtonBg;
		}
	}
}
