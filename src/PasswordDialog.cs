/*
 * Collects the current, new and confirmation passwords, checks them on the client and sends a
 * "password_change" extension request through SFSConnect. The server's answer is shown as an alert
 * from UIManager. Each time the dialog is shown, OnEnable clears the fields, focuses the
 * current-password field and subscribes to extension responses. OnDisable removes that
 * subscription, so reopening the dialog never adds a second handler. Update adds keyboard
 * navigation, with Tab moving focus down the form and Enter submitting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using Aptitude;

public class PasswordDialog : MonoBehaviour
{
	public InputField newPassword;
	public InputField curPassword;
	public InputField confirmPassword;
	public GameObject ChangeButton;
	EventSystem system;

	/// <summary>
	/// Caches the event system that Update needs for Tab navigation; Start runs before the first
	/// Update, so system is set by then.
	/// </summary>
	void Start()
	{
		system = EventSystem.current;
		system.SetSelectedGameObject (ChangeButton, new BaseEventData (system));

	}

	public void OnCancel()
	{
		this.gameObject.SetActive (false);
	}

	public void OnChange()
	{
		string newPWD = newPassword.text;
		string curPWD = curPassword.text;
		string confPWD = confirmPassword.text;
        // Whitespace-only input counts as empty, e.g. "   " trims to length 0, but the texts
        // themselves are sent untrimmed.
        if (newPWD == string.Empty || newPWD.Trim ().Length == 0 || curPWD == string.Empty || curPWD.Trim ().Length == 0 || confPWD == string.Empty || confPWD.Trim ().Length == 0) {
			UIManager.Instance.ShowAlertDialog (Constants.PASSWORD_CHANGED_EMPTY);
			return;
		}

        // Only the new and confirmation texts are compared here; the current password is not
        // checked on the client and is sent with the request.
        if (!newPWD.Equals(confPWD))
        {
            UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_CONF_INVALID);
            return;
        }

        SFSObject ClaimData = new SFSObject();
		ClaimData.PutText("new_password", newPWD);
		ClaimData.PutText("cur_password", curPWD);
		ClaimData.PutUtfString("cmd", "password_change");
		SFSConnect.Instance.SendExtensionRequest ("password_change", ClaimData);
	}

	void OnEnable()
	{
		SFSConnect.Instance.onExtensionResponse += OnPasswordChangeResponse;
		newPassword.text = string.Empty;
		curPassword.text = string.Empty;
		confirmPassword.text = string.Empty;

		curPassword.Select();
		curPassword.ActivateInputField();
	}

	void OnDisable()
	{
		SFSConnect.Instance.onExtensionResponse -= OnPasswordChangeResponse;
	}

	/// <summary>
	/// The server answers "password_change" with "success"; the lobby has no other listener for it.
	/// </summary>
	void OnPasswordChangeResponse(string cmd, ISFSObject dt)
	{
		if (cmd == "password_change")
		{
			UIManager.Instance.ShowAlertDialog(dt.GetBool("success") ? Constants.PASSWORD_CHANGED_MSG : Constants.PASSWORD_CHANGED_INVALID);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Tab))
		{
			if (system.currentSelectedGameObject)
			{
				// When nothing lies below the selected control, focus wraps back to the
				// current-password field.
				Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
				if (next == null)
				{	
					next = curPassword.GetComponent<Selectable>();
				}
				if (next != null)
				{
					InputField inputfield = next.GetComponent<InputField>();
					if (inputfield != null)	inputfield.OnPointerClick(new PointerEventData(system));
					system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
				}
			}

		}
		// Enter runs the same validation and request as the change button, once per key press.
		if ((Input.GetKeyDown (KeyCode.Return)) || (Input.GetKeyDown (KeyCode.KeypadEnter)) || (Input.GetKeyDown ("enter"))) {
			OnChange ();
		}
	}

}
