/*
 * Hosts the shop frame: a player header and four tabs whose content panels load into UIHandler's
 * popup screen manager. UIHandler.SelectedShopTabID chooses the first tab. mCurrentPopupName
 * records the open panel so it can be swapped or closed, and mPreviousSelectedID records the
 * highlighted tab. A tab switch sets IsShopSubScreenTransitionCompleted to false, and
 * ShopCoinUiManager and ShopRebuttalUIManager set it back in OnExitAnimationCompeted; presses wait
 * until then. Back, from the button, the Escape key or the override, returns to the screen
 * recorded in UIHandler.SubScreenSource and closes the open panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreenUIManager : GuiItemsManagerExtended
{
    /// <summary>
    /// Target that ShopCoinUiManager's animated coins are pointed at.
    /// </summary>
    public Image _CoinAnimTargetImage;

    [SerializeField]
    private Sprite _HilightedTab;
    [SerializeField]
    private Sprite _NormalTab;

    [SerializeField]
    private Image _PlayerImage;
    [SerializeField]
    private Text _PlayerNameText;
    [SerializeField]
    private Text _CoinsText;
    [SerializeField]
    private Image _RankFillImg;
    [SerializeField]
    private Text _LevelNoText;
    [SerializeField]
    private Text _MessagesText;
    [SerializeField]
    private Image _MessagesBG;
    [SerializeField]
    private Color _DisableColor;

    /// <summary>
    /// Indexed 0 shuffle, 1 rebuttal, 2 tables, 3 coins, so it must hold at least four images.
    /// </summary>
    public Image[] _SeleclectableTabs;
    /// <summary>
    /// Name of the panel open in the popup manager; it is passed as the screen to close when
    /// switching tabs or leaving.
    /// </summary>
    private string mCurrentPopupName;
    /// <summary>
    /// Index into _SeleclectableTabs of the highlighted tab; after InitilizeData it equals
    /// SelectedShopTabID minus one.
    /// </summary>
    public int mPreviousSelectedID;


    /// <summary>
    /// Hidden, together with _GoGetchip, in Custom and CustomWithQuit builds.
    /// </summary>
    public GameObject _CoinsPageButton;
    public GameObject _GoGetchip;
    public GameObject _SettingBtn;

  
    public float JTotalCoins;
    void Awake()
    {
    }
    private void Start()
    {
        BeginEntry();
        // Registered before the first panel loads, because the panels call
        // _ShopScreenRef.UpdateCoinsText and use its coin target.
        UIHandler.Instance._ShopScreenRef = this;
        // 0 means no tab was chosen, so the shuffle tab (1) is the default.
        if (UIHandler.Instance.SelectedShopTabID.Equals(0))
        {
            UIHandler.Instance.SelectedShopTabID = 1;
        }
        InitilizeData();
        Custom();
    }
    /// <summary>
    /// Custom and CustomWithQuit builds hide the coins tab button and _GoGetchip. The settings
    /// button's image also stops catching pointer raycasts there.
    /// </summary>
    void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                _CoinsPageButton.SetActive(false);
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false; ;

                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _CoinsPageButton.SetActive(false);
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false; ;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Resets every tab sprite, then loads the panel for SelectedShopTabID with no screen to close
    /// and highlights its tab. For example, id 4 opens ShopCoinScreen and sets mPreviousSelectedID
    /// to 3. An id outside 1 to 4 loads no panel. It then fills the header from the player profile
    /// and sends a "Shop" analytics screen event.
    /// </summary>
    public void InitilizeData()
    {
        // check all tabs settings
        foreach (Image tempImg in _SeleclectableTabs)
            tempImg.sprite = _NormalTab;

        switch (UIHandler.Instance.SelectedShopTabID)
        {
            case 1:
                LoadNewScreen(null, "ShopShuffleScreen", UIHandler.Instance.PopUpScreenManager);
                mCurrentPopupName = "ShopShuffleScreen";
                _SeleclectableTabs[0].sprite = _HilightedTab;
                mPreviousSelectedID = 0;
                break;
            case 2:
                LoadNewScreen(null, "ShopRebuttalScreen", UIHandler.Instance.PopUpScreenManager);
                mCurrentPopupName = "ShopRebuttalScreen";
                _SeleclectableTabs[1].sprite = _HilightedTab;
                mPreviousSelectedID = 1;
                break;
            case 3:
                LoadNewScreen(null, "ShopTablesScreen", UIHandler.Instance.PopUpScreenManager);
                mCurrentPopupName = "ShopTablesScreen";
                _SeleclectableTabs[2].sprite = _HilightedTab;
                mPreviousSelectedID = 2;
                break;
            case 4:
                LoadNewScreen(null, "ShopCoinScreen", UIHandler.Instance.PopUpScreenManager);
                mCurrentPopupName = "ShopCoinScreen";
                _SeleclectableTabs[3].sprite = _HilightedTab;
                mPreviousSelectedID = 3;
                break;
            default:
                break;
        }
       
        PlayerProfilerHandler mPlayerProfile = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImage.sprite = mPlayerProfile.PlayerImage;
        _PlayerNameText.text = mPlayerProfile.PlayerName;
        _CoinsText.text = mPlayerProfile.PlayerTotalCoinsInText;

        // The fill amount comes straight from the profile's progression value.
        _RankFillImg.fillAmount = mPlayerProfile.GetCurrentProgression;
        _LevelNoText.text = mPlayerProfile.PlayerLevelNo + "";

        // Zero or fewer messages greys the counter; the number is still shown.
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }
        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + "";
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "Shop", null);
    }
    /// <summary>
    /// Greys both the badge background and its number with the same colour.
    /// </summary>
    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }
    /// <summary>
    /// The click sound plays before the transition check, so presses during a tab change still
    /// click but do nothing.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1);
        if (!UIHandler.Instance.IsShopSubScreenTransitionCompleted)
            return;
        if (!mbAnimating)
        {
            switch (pItem.name)
            {
                case "AddCoinsBut":
                    LoadCoinsScreen();
                    break;
                case "ProfileButton":
                    // To leave for another screen, this screen is first swapped for PlayerProfile,
                    // and then the open panel is closed by passing it with no replacement.
                    LoadNewScreen(transform.name, "PlayerProfile", _ScreenManager);
                    LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                    break;
                case "ShuffleTab":
                    // Pressing the tab that is already open is ignored, which ControlTabs relies
                    // on.
                    if (mPreviousSelectedID.Equals(0)) return;
                    UIHandler.Instance.IsShopSubScreenTransitionCompleted = false;
                    LoadNewScreen(mCurrentPopupName, "ShopShuffleScreen", UIHandler.Instance.PopUpScreenManager);
                    mCurrentPopupName = "ShopShuffleScreen";
                    ControlTabs(0);
                    break;
                case "RebuttalTab":
                    if (mPreviousSelectedID.Equals(1)) return;
                    UIHandler.Instance.IsShopSubScreenTransitionCompleted = false;
                    LoadNewScreen(mCurrentPopupName, "ShopRebuttalScreen", UIHandler.Instance.PopUpScreenManager);
                    mCurrentPopupName = "ShopRebuttalScreen";
                    ControlTabs(1);
                    break;
                case "TablesTab":
                    if (mPreviousSelectedID.Equals(2)) return;
                    UIHandler.Instance.IsShopSubScreenTransitionCompleted = false;
                    LoadNewScreen(mCurrentPopupName, "ShopTablesScreen", UIHandler.Instance.PopUpScreenManager);
                    mCurrentPopupName = "ShopTablesScreen";
                    ControlTabs(2);
                    break;
                case "CoinsTab":
                    LoadCoinsScreen();
                    break;
                case "SettingsBut":
                    LoadNewScreen(transform.name, "SettingsScreen", _ScreenManager);
                    LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                    break;
                case "FreeCoinsBut":
                    LoadNewScreen(transform.name, "FreeCashScreen", _ScreenManager);
                    LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                    break;
                case "MessageBut":
                    // The message button does nothing when there are no messages, matching the
                    // greyed counter.
                    if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                        return;
                    LoadNewScreen(transform.name, "MessagesScreen", _ScreenManager);
                    LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                    break;
                case "BackBut":
                    OnBackActions();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// The new tab is highlighted before the old one is reset. If both indices were equal, the tab
    /// would end with the normal sprite; callers prevent this by returning early on the current
    /// tab.
    /// </summary>
    void ControlTabs(int pSelectedID)
    {
        _SeleclectableTabs[pSelectedID].sprite = _HilightedTab;
        _SeleclectableTabs[mPreviousSelectedID].sprite = _NormalTab;
        mPreviousSelectedID = pSelectedID;
    }
    /// <summary>
    /// Does nothing during a tab transition or while GameManager reports a popup. Each known source
    /// reloads its origin on the main screen manager, resets the source to None and closes the open
    /// panel. The two out-of-coins sources also clear _IsPopUpActivated. None and unlisted sources
    /// do nothing.
    /// </summary>
    void OnBackActions()
    {
        if (!UIHandler.Instance.IsShopSubScreenTransitionCompleted || GameManager._instance._IsPopUpActivated)
            return;
        switch (UIHandler.Instance.SubScreenSource)
        {
            case eSubScreenScreenSource.MainMenu:
                LoadNewScreen(transform.name, "MainMenu", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.Challenges:
                LoadNewScreen(transform.name, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.GameOver:
                LoadNewScreen(transform.name, "GameOverScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.Play1On1:
                LoadNewScreen(transform.name, "Play1On1Screen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.Settings:
                LoadNewScreen(transform.name, "SettingsScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.PrePlay:
                LoadNewScreen(transform.name, "PrePlayPopup", UIHandler.Instance.MainScreenManager, _ScreenManager);
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.OneOn1OutOfCoins:
                LoadNewScreen(transform.name, "Play1On1Screen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                GameManager._instance._IsPopUpActivated = false;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.ChallengeOutOfCoins:
                LoadNewScreen(transform.name, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
                GameManager._instance._IsPopUpActivated = false;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
                LoadNewScreen(mCurrentPopupName, null, UIHandler.Instance.PopUpScreenManager);
                break;
            case eSubScreenScreenSource.ShopTablePurchaseOutOfCoins:
                // Only changes the source without leaving, so the next back press goes to the main
                // menu.
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
                break;
            default:
                break;
        }
        
    }
    /// <summary>
    /// Used by both AddCoinsBut and CoinsTab; ignored when the coins tab is already open.
    /// </summary>
    public void LoadCoinsScreen()
    {
        if (mPreviousSelectedID.Equals(3)) return;
        UIHandler.Instance.IsShopSubScreenTransitionCompleted = false;
        LoadNewScreen(mCurrentPopupName, "ShopCoinScreen", UIHandler.Instance.PopUpScreenManager);
        mCurrentPopupName = "ShopCoinScreen";
        ControlTabs(3);
    }
    /// <summary>
    /// Called by the coin and rebuttal panels after the balance changes.
    /// </summary>
    public void UpdateCoinsText()
    {
        _CoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
    }
    public override void OnBackButtonPressed()
    {
        Debug.Log("Back button clicked");
        OnBackActions();
    }
    void Update()
    {
        // The Escape key runs the same back logic; in Unity, Android's back key also arrives as
        // Escape.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackActions();
        }
    }
}
