/*
 * Shows an out-of-coins popup: it plays an error sound and sets GameManager._IsPopUpActivated
 * while it is open. In Custom and CustomWithQuit builds, the buy button is hidden and the
 * free-coins button moves to the spot between the two buttons. The buttons open the free-cash or
 * shop screens. Close and back return to the screen recorded in UIHandler.SubScreenSource. The
 * popup flag is cleared on buying, closing or going back.
 */
using UnityEngine;

public class OutOfCoinsScreen : GuiItemsManagerExtended
{
	public GameObject _BuyCoins, _FreeCoins;
	// Use this for initialization
	void Start()
    {
        BeginEntry(null);
        SoundManager.Instance.PlaySFX("Error", 1f);
        GameManager._instance._IsPopUpActivated = true;
        Custom();
	}

    void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:

                _BuyCoins.SetActive(false);
                // Midpoint of the two buttons, read after hiding the buy button, whose transform
                // can still be read. For example, free coins at x -100 and buy at x 100 gives x 0.
                _FreeCoins.transform.position = (_FreeCoins.transform.position + _BuyCoins.transform.position) / 2f;

                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:

                _BuyCoins.SetActive(false);
                _FreeCoins.transform.position = (_FreeCoins.transform.position + _BuyCoins.transform.position) / 2f;
                break;
          
        }
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating == true) { return; }
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        switch (pItem.name)
        {
            case "FreeCoinsBut":
                // The popup flag is left set on this path.
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "BuyCoinsBut":
                GameManager._instance._IsPopUpActivated = false;
                // The three shop out-of-coins sources reset the source to MainMenu, select tab 4,
                // reinitialize the shop screen data and open ShopCoinScreen through the popup
                // manager. Any other source opens ShopScreen through the sub-main manager.
                switch (UIHandler.Instance.SubScreenSource)
                {
                    case eSubScreenScreenSource.ShopTablePurchaseOutOfCoins:
                        UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                        UIHandler.Instance.SelectedShopTabID = 4;
                        UIHandler.Instance._ShopScreenRef.InitilizeData();
                        LoadNewScreen(transform.name, "ShopCoinScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                        break;
                    case eSubScreenScreenSource.ShopReButtalOutOfCoins:
                        UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                        UIHandler.Instance.SelectedShopTabID = 4;
                        UIHandler.Instance._ShopScreenRef.InitilizeData();
                        LoadNewScreen(transform.name, "ShopCoinScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                        break;
                    case eSubScreenScreenSource.ShopShuffleOutOfCoins:
                        UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                        UIHandler.Instance.SelectedShopTabID = 4;
                        UIHandler.Instance._ShopScreenRef.InitilizeData();
                        LoadNewScreen(transform.name, "ShopCoinScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                        break;
                    default:
                        UIHandler.Instance.SelectedShopTabID = 4;
                        LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                        break;
                }
                break;
            case "CloseButton":
                OnBackButtonAction();
                break;
        }

    }

    public override void OnBackButtonPressed()
    {
        OnBackButtonAction();
    }

    void OnBackButtonAction()
    {
        // The sources from MainMenu to PrePlay load no screen here. Only the out-of-coins sources
        // navigate.
        switch (UIHandler.Instance.SubScreenSource)
        {
            case eSubScreenScreenSource.MainMenu:
                break;
            case eSubScreenScreenSource.Challenges:
                break;
            case eSubScreenScreenSource.GameOver:
                break;
            case eSubScreenScreenSource.Play1On1:
                break;
            case eSubScreenScreenSource.Settings:
                break;
            case eSubScreenScreenSource.PrePlay:
                break;
            case eSubScreenScreenSource.OneOn1OutOfCoins:
                LoadNewScreen(transform.name, "Play1On1Screen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.ChallengeOutOfCoins:
                LoadNewScreen(transform.name, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            // Each shop source is reset to MainMenu and reopens the matching shop popup through
            // the popup manager.
            case eSubScreenScreenSource.ShopTablePurchaseOutOfCoins:
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                LoadNewScreen(transform.name, "ShopTablesScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.ShopReButtalOutOfCoins:
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                LoadNewScreen(transform.name, "ShopRebuttalScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.ShopShuffleOutOfCoins:
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                LoadNewScreen(transform.name, "ShopShuffleScreen", UIHandler.Instance.PopUpScreenManager, _ScreenManager);
                break;
        }
        // Cleared for every source, including the ones that load no screen.
        GameManager._instance._IsPopUpActivated = false;
    }
}
