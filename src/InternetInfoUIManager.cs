/*
 * Popup with Connect and PlayOffline buttons; Connect does nothing. PlayOffline puts MainMenu back
 * on the main screen if something else is showing, unloads the popup, and resets the shared source
 * values and the popup flag.
 */
using UnityEngine;
using System.Collections;
using ir.alsavia.lib.Unity.Scripts;
using System;

public class InternetInfoUIManager : GuiItemsManagerExtended {

	void Start() {
		BeginEntry();
		GameManager._instance._IsPopUpActivated = true;
	}

	IEnumerator DestroyScreen(float pDelay) {
		yield return new WaitForSeconds(pDelay);
		LoadNewScreen(gameObject.name, null, _ScreenManager);
	}

	public override void OnBackButtonPressed() {
		LoadNewScreen(gameObject.name, null, _ScreenManager);
		GameManager._instance._IsPopUpActivated = false;
	}

	public override void OnSelectedEvent(GUIItem pItem) {
		// Clicks are dropped while mbAnimating is set, so no sound or screen change happens then.
		if (mbAnimating)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonClick");
		switch (pItem.name) {
			case "Connect": 
				break;
			// Main menu buttons are re-enabled only when this popup came from the main menu and
			// that menu reference is still set.
			case "PlayOffline": if (UIHandler.Instance.InternetInfoSource == eInternetInfoSource.Mainmenu && 
					UIHandler.Instance.MainMenuRef) {
					UIHandler.Instance.MainMenuRef.EnableAllButtons();
 				} 
				// Only the first current manager is checked; when it is already MainMenu, the main
				// screen is left alone.
				string lName = UIHandler.Instance.MainScreenManager.GetCurrentManagers[0].name;
				if (!lName.Equals("MainMenu")) {
					LoadNewScreen(UIHandler.Instance.MainScreenManager.GetCurrentManagers[0].name, "MainMenu", UIHandler.Instance.MainScreenManager);
				}
				LoadNewScreen(transform.name, null, _ScreenManager);
 				UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
				UIHandler.Instance.InternetInfoSource = eInternetInfoSource.None;
				GameManager._instance._IsPopUpActivated = false;
				break;
			default: break;
		}
 	}
}
