/*
 * Fits SC1.WheelController_SC to GameFC: 52 slots, and the bonus spin, bonus value and spin
 * completion all go through GameFC.
 */
namespace FC1 {

	/// <summary>
	/// The 52-card wheel: SC1.WheelController_SC with GameFC's table.
	/// </summary>
	public class WheelController_FC : SC1.WheelController_SC {

		/// <summary>
		/// Looked up on every access, so it follows whatever UIManager.Instance.game holds at that
		/// moment.
		/// </summary>
		GameFC gameS { get { return UIManager.Instance.game.GetComponent<GameFC>(); } }

		protected override int Slots { get { return 52; } }
		protected override bool BonusSpin { get { return gameS.bonusSpin; } }
		protected override int BonusValue { get { return gameS.bonusValue; } }

		protected override void SpinComplete() {
			gameS.SpinComplete();
		}
	}
}
