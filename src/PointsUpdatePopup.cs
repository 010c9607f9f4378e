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
		// If the popup is shown again within three seconds, an earlier pending hide can close the
		// new message early.
		Invoke ("DisablePopup", 3.0f);
	}
}
