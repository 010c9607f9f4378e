/*
 * Hides its own game object whenever OnClose is called.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public void OnClose() {
		this.gameObject.SetActive (false);
	}
}
