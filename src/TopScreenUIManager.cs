/*
 * Routes top-bar button clicks by item name to screen loads on the main screen manager, ignoring
 * clicks while an animation runs and any name it does not know. The profile button passes the top
 * of UIHandler's active-screen stack as the screen being left, while the others pass this object's
 * name. The add-coins button stores shop tab 4 on UIHandler before loading the shop screen.
 */
using UnityEngine;

public class TopScreenUIManager : GuiItemsManagerExtended
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary> used to handle on item click events </summary>
    /// <param name="pItem">item to perform the action</param>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        SoundManager.Instance.PlaySFX("ButtonClick");

        switch (pItem.name)
        {
            case ("ProfileButton"):
                LoadNewScreen(UIHandler.Instance.ActivedScreenNames.Peek(), "PlayerProfile", UIHandler.Instance.MainScreenManager);
                break;
            case ("FreeCoinsBut"):
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.MainScreenManager);
                break;
            case ("MessageBut"):
                LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.MainScreenManager);
                break;
            case ("AddCoinsBut"):
                UIHandler.Instance.SelectedShopTabID = 4;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.MainScreenManager);
                break;
            default:
                break;
        }

    }
}
