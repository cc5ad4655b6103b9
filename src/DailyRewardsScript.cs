/*
 * Daily rewards screen that plays its entry animation and returns to MainMenu2 on hardware back or
 * on its Close button; only Close plays the click sound.
 */
using UnityEngine;

public class DailyRewardsScript : GuiItemsManagerExtended {

    // Use this for initialization
    void Start()
    {
        BeginEntry();
    }
    public override void OnBackButtonPressed()
    {
        OnBack();
    }

    void OnBack()
    {
        LoadNewScreen(transform.name, "MainMenu2", _ScreenManager);
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;
        switch (pItem.name)
        {
            case "Close":
                SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
                LoadNewScreen(transform.name, "MainMenu2", _ScreenManager);
                break;
        }
    } 
}
