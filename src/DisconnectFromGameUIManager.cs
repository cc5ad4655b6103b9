/*
 * Disconnect popup that raises the popup flags and pauses the game with Time.timeScale 0 on Start.
 * DestroyScreen closes it after five seconds. OkBut sends the gameplay screen to Play1On1Screen
 * and hardware back sends it to MainMenu, and each path clears the flags and restores time.
 */
using UnityEngine;
using System.Collections;

public class DisconnectFromGameUIManager : GuiItemsManagerExtended
{
    void Start()
    {
        BeginEntry();
        GameManager._instance._IsPopUpActivated = true;
        GameManager._instance._IsDisconnectPopUp = true;
        Time.timeScale = 0;
        StartCoroutine("DestroyScreen");
    }

	public IEnumerator DestroyScreen () {
        // Real-time seconds still pass while timeScale is 0, so this wait ends even though the
        // game is paused.
        yield return new WaitForSecondsRealtime(5.0f);
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        GameManager._instance._IsPopUpActivated = false;
        GameManager._instance._IsDisconnectPopUp = false;
        Time.timeScale = 1;
	}

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        switch (pItem.name)
        {
            case "OkBut":
                LoadNewScreen(gameObject.name, null, _ScreenManager);
                LoadNewScreen("AIModeGamePlayScreen", "Play1On1Screen", UIHandler.Instance.MainScreenManager);
                GameManager._instance._IsPopUpActivated = false;
                GameManager._instance._IsDisconnectPopUp = false;
                Time.timeScale = 1;
                break;
        }
    }

    public override void OnBackButtonPressed()
    {
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        LoadNewScreen("AIModeGamePlayScreen", "MainMenu", UIHandler.Instance.MainScreenManager);
        GameManager._instance._IsPopUpActivated = false;
        GameManager._instance._IsDisconnectPopUp = false;
        Time.timeScale = 1;
    }
}
