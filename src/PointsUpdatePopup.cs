using UnityEngine;
using UnityEngine.UI;

public class PointsUpdatePopup : MonoBehaviour
{
	public Text transferTxt;

	internal void DisablePopup()
	{
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows a balance-change notice that hides itself after three seconds; transfer true means
	/// credited, false means deducted.
	/// </summary>
	internal void ShowPopup(int data, bool transfer)
	{
		this.gameObject.SetActive (true);
		if (transfer) {
			transferTxt.text = "Rs." + data + " has been added to your balance.";
		} else {
			transferTxt.text = "Rs." + data + " has been deducted from your balance.";
		}
		// A hide still pending for an earlier message is cancelled, so the new one shows its full
		// three seconds.
		CancelInvoke ("DisablePopup");
		Invoke ("DisablePopup", 3.0f);
	}
}
