/*
 * Drives the top bar of the UI. Awake hides popups and records where the balance panel and key
 * button sit. SwitchGame restyles the bar for the chosen game type, and SwitchToLobby restores the
 * lobby layout from those recorded positions. For this reason Awake must run before either switch
 * method. Button handlers route tab and panel changes to UIManager, and close and logout requests
 * to SFSConnect. Other code updates the balance, username and points popups through the internal
 * methods.
 */
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class Header : MonoBehaviour
{
	public Button tcTab;
	public Button lobbyTab;
	public Button closeGameBtn;
	public Button keyBtn;
	public Button exitBtn;
	public Button minBtn;
	public Sprite game2BalSprite;
	public Sprite game1BalSprite;
	public Sprite game1EnableKeySprite;
	public Sprite game1DisableKeySprite;
	public Sprite game2KeySprite;
	public Image welcomeImg;
	public GameObject balance;
	public Transform game1BalTrans;
	/// <summary>
	/// Filled once in Awake and reused by the switch methods to move the balance panel.
	/// </summary>
	private Vector2 game1BalVector;
	private Vector2 game2BalVector;

	public Transform game1KeyTrans;
	/// <summary>
	/// game1KeyVector is the lobby position of the key button, and game2KeyVector is its in-game
	/// position.
	/// </summary>
	private Vector2 game1KeyVector;
	private Vector2 game2KeyVector;
	public Text usernameTxt;
	public Text balTxt;
	public Text balChipTxt;
	public Text amuseTxt;

	public Toggle autoClaimCheckBox;

	public Sprite game1ExitNormalSprite;
	public Sprite game1ExitPressedSprite;
	public Sprite game1MinNormalSprite;
	public Sprite game1MinPressedSprite;


	public Sprite game2ExitNormalSprite;
	public Sprite game2ExitPressedSprite;
	public Sprite game2MinNormalSprite;
	public Sprite game2MinPressedSprite;

	public GameObject headerButtonBlocker;
	public GameObject printCheckBox;
	public ClaimPopUp claimPopup;
	public PointsUpdatePopup pointsUpdatePopup;

	void Awake()
	{
		pointsUpdatePopup.DisablePopup();
		headerButtonBlocker.SetActive(false);
		claimPopup.gameObject.SetActive(false);
		printCheckBox.SetActive(false);
		// The lobby positions are taken from the scene layout as it is at Awake.
		game1BalVector = game1BalTrans.localPosition;
		// Keeps the balance panel's current y and uses a fixed local x of 426.
		game2BalVector = new Vector2(426, balance.transform.localPosition.y);
		game1KeyVector = game1KeyTrans.localPosition;
		// Keeps the key button's current y and uses a fixed local x of 120; SwitchGame moves the
		// key button here before hiding it.
		game2KeyVector = new Vector2(120, keyBtn.transform.localPosition.y);
	}

	public void CloseTripleChance()
	{
		// Sends a close_game extension request whose cmd field repeats the same command name; the
		// claim popup is hidden first.
		SFSObject obj = new SFSObject();

		claimPopup.gameObject.SetActive(false);
		obj.PutUtfString("cmd", "close_game");
		SFSConnect.Instance.SendExtensionRequest("close_game",obj);
	}

	public void CloseLobby()
	{
		SFSConnect.Instance.SendLogoutRequest();
	}

	public void OnSelectLobby()
	{
		Debug.Log("OnSelectLobby");
		// The front panel is shown before UIManager resets login and lobby with flags (false,
		// true) and switches to the lobby tab.
		UIManager.Instance.frontPanel.SetActive(true);
		UIManager.Instance.RestLoginAndLobby(false, true);
		UIManager.Instance.SwitchTab(true);
	}

	public void OnSelectTC()
	{
		// Same sequence as OnSelectLobby with both flags false, and the front panel is left
		// untouched.
		UIManager.Instance.RestLoginAndLobby(false, false);
		UIManager.Instance.SwitchTab(false);
	}

	public void OnPasswordChange()
	{
		UIManager.Instance.passwordDialog.SetActive(true);
	}

	public void ToggleLoobyFontOpacity(bool enable)
	{
		// true greys the lobby tab label (128,128,128) and false restores white; the tab's first
		// child must carry a Text component.
		if (enable)
		{
			lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(128, 128, 128, 255);
		}
		else
		{
			lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
		}
	}

	public void EnableCloseGameBtn(bool enable)
	{
		closeGameBtn.interactable = enable;
	}

	public void SwitchGame(UIManager.GameType gameType)
	{
		// Game types not listed here leave the header unchanged. The first group restyles
		// everything, including the exit and minimise sprites. The other two groups change only a
		// subset, so any field they skip keeps its earlier state.
		switch (gameType)
		{
			case UIManager.GameType.TC1:
			case UIManager.GameType.AB1:
			case UIManager.GameType.TC2:
                // In-game layout: the claim popup and print checkbox are shown, while the amuse
                // text and welcome image are hidden.
                claimPopup.gameObject.SetActive(true);
                printCheckBox.SetActive(true);
                amuseTxt.gameObject.SetActive(false);
				keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
				keyBtn.GetComponent<Button>().interactable = false;
				welcomeImg.enabled = false;
				balance.GetComponent<Image>().sprite = game1BalSprite;
				balance.transform.localPosition = game1BalVector;
				// The key button is moved to its in-game position and then hidden; SwitchToLobby
				// moves it back.
				keyBtn.transform.localPosition = game2KeyVector;
				keyBtn.gameObject.SetActive(false);
				usernameTxt.color = new Color32(255, 255, 255, 255);
				balTxt.color = new Color32(255, 255, 255, 255);
				balChipTxt.color = new Color32(0, 0, 0, 255);
				usernameTxt.alignment = TextAnchor.MiddleRight;
				// Highlighted and pressed states both use the pressed sprite, so hovering looks
				// the same as pressing.
				SpriteState newSpriteState = new SpriteState();
				newSpriteState.highlightedSprite = game1ExitPressedSprite;
				newSpriteState.pressedSprite = game1ExitPressedSprite;
				exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
				exitBtn.spriteState = newSpriteState;
				SpriteState newSpriteState2 = new SpriteState();
				newSpriteState2.highlightedSprite = game1MinPressedSprite;
				newSpriteState2.pressedSprite = game1MinPressedSprite;
				minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
				minBtn.spriteState = newSpriteState2;
				amuseTxt.color = new Color32(255, 255, 255, 255);
				// The chip balance shadow is white at alpha 168, which makes it partly
				// transparent.
				balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
				break;

			case UIManager.GameType.GameS2W_P:
                // Unlike the first group, this one hides headerButtonBlocker, and it leaves the
                // exit and minimise button sprites as they were.
                headerButtonBlocker.gameObject.SetActive(false);
                amuseTxt.gameObject.SetActive(false);
				balance.GetComponent<Image>().sprite = game1BalSprite;
				balance.transform.localPosition = game1BalVector;
				keyBtn.transform.localPosition = game2KeyVector;
				welcomeImg.enabled = false;
				usernameTxt.color = new Color32(255, 255, 255, 255);
				balTxt.color = new Color32(255, 255, 255, 255);
				balChipTxt.color = new Color32(0, 0, 0, 255);
				usernameTxt.alignment = TextAnchor.MiddleRight;
				keyBtn.GetComponent<Button>().interactable = false;
				keyBtn.gameObject.SetActive(false);
				claimPopup.gameObject.SetActive(true);
				printCheckBox.SetActive(true);
				balance.GetComponent<Image>().sprite = game1BalSprite;
				balChipTxt.color = new Color32(0, 0, 0, 255);
				break;

			// This group turns the username gold (255,200,0) and leaves the balance text colour
			// and the key button position unchanged.
			case UIManager.GameType.GameJJ:
			case UIManager.GameType.LC12_1:
			case UIManager.GameType.SC1:
			case UIManager.GameType.FC1:
			case UIManager.GameType.TEZ1:
                headerButtonBlocker.gameObject.SetActive(false);
                amuseTxt.gameObject.SetActive(false);
				balChipTxt.color = new Color32(0, 0, 0, 255);
				balance.GetComponent<Image>().sprite = game1BalSprite;
				balance.transform.localPosition = game1BalVector;
				keyBtn.GetComponent<Button>().interactable = false;
				keyBtn.gameObject.SetActive(false);
				welcomeImg.enabled = false;
				claimPopup.gameObject.SetActive(true);
				balance.GetComponent<Image>().sprite = game1BalSprite;
				usernameTxt.color = new Color32(255, 200, 0, 255);
				usernameTxt.alignment = TextAnchor.MiddleRight;
				printCheckBox.SetActive(true);

				break;
		}
	}

	public void SwitchToLobby()
	{
        // Reverses the in-game layout: the key button is shown, enabled and moved to its lobby
        // position, the welcome image returns, and the username is left-aligned. The claim popup
        // and headerButtonBlocker are not touched here.
        printCheckBox.SetActive(false);
        amuseTxt.gameObject.SetActive(true);
        balance.GetComponent<Image>().sprite = game1BalSprite;
		keyBtn.gameObject.SetActive(true);
		balance.transform.localPosition = game1BalVector;
		keyBtn.transform.localPosition = game1KeyVector;
		keyBtn.GetComponent<Image>().sprite = game1EnableKeySprite;
		keyBtn.GetComponent<Button>().interactable = true;
		welcomeImg.enabled = true;
		usernameTxt.color = new Color32(255, 255, 255, 255);
		balTxt.color = new Color32(255, 255, 255, 255);
		balChipTxt.color = new Color32(0, 0, 0, 255);
		usernameTxt.alignment = TextAnchor.MiddleLeft;
		SpriteState newSpriteState = new SpriteState();
		newSpriteState.highlightedSprite = game1ExitPressedSprite;
		newSpriteState.pressedSprite = game1ExitPressedSprite;

		exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
		exitBtn.spriteState = newSpriteState;
		SpriteState newSpriteState2 = new SpriteState();
		newSpriteState2.highlightedSprite = game1MinPressedSprite;
		newSpriteState2.pressedSprite = game1MinPressedSprite;
		minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
		minBtn.spriteState = newSpriteState2;
		amuseTxt.color = new Color32(255, 255, 255, 255);
		balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
	}

	internal void UpdateBalance(int bal)
	{
		// The balance is written as plain digits with no grouping or currency formatting.
		balChipTxt.text = bal.ToString();
	}

	internal void UpdateUserName(string uName)
	{
		usernameTxt.text = uName;
	}

    internal void UpdateTransferpoints(int data)
    {
        // Transfer and adjust updates share one popup; the boolean passed to ShowPopup is what
        // tells them apart.
        pointsUpdatePopup.ShowPopup(data, true);
    }

    internal void UpdateAdjustpoints(int aPoint)
    {
        pointsUpdatePopup.ShowPopup(aPoint, false);
    }
}
