/*
 * Shows the player's profile, with stats, level progress, login state and an editable name, and
 * sends presses to other screens. Start registers this instance with UIHandler, fills both groups
 * of widgets from the profile handler, greys out messages when there are none, and reports a
 * screen view. Login is a toggle kept in step with GameManager's login state. Name editing runs
 * through three input callbacks, from entering the field to completion, and only a non-empty name
 * is written back to the profile handler. OnDisable removes the UIHandler registration that Start
 * made.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProileUIManager : GuiItemsManagerExtended
{
    /// <summary>
    /// The stat widgets; a second group below shows the same image, name, coins, progress and
    /// level.
    /// </summary>
    [SerializeField] Image _PlayerImg;
    [SerializeField] Text _PlayerName;
    [SerializeField] Image _RankFillImage;
    [SerializeField] Text _LoginText;
    [SerializeField] Text _LevelText;
    [SerializeField] Text _GamesWonText;
    [SerializeField] Text _ChallengesClearedText;
    [SerializeField] Text _WinPercentageText;
    [SerializeField] Text _OverallAccuracyText;
    [SerializeField] Text _TotalCoinsText;
    [SerializeField] Text _TotalEarningsText;
    [SerializeField] Text _WinStreakText;

    [SerializeField] Image _PlayerImage;
    [SerializeField] Text _PlayerNameText;
    [SerializeField] Text _CoinsText;
    [SerializeField] Image _RankFillImg;
    [SerializeField] Text _LevelNoText;
    [SerializeField] Text _MessagesText;
    [SerializeField] Image _MessagesBG;
    [SerializeField] Color _DisableColor;
    //for hide rewards button in fb sdk.
    public GameObject _RewardsButton;
    [SerializeField] InputField _InputFiled;
    /// <summary>
    /// Flips between 0 (guest, label "LOGIN") and 1 (Facebook, label "LOGOUT") each time OnFBLogin
    /// runs.
    /// </summary>
    int miFBLoginID = 0;
    /// <summary>
    /// Only OnInputFieldEnter sets this, so it holds the name shown before the current edit
    /// started.
    /// </summary>
    string mPreviousName;
    public GameObject _GoGetchip, _SettingBtn;
    /// <summary>
    /// The last started instance; Start sets it, and nothing here clears it.
    /// </summary>
    public static PlayerProileUIManager mInstance;

    // Use this for initialization
    private void Start()
    {
        BeginEntry();
        mInstance = this;

        // This reference is cleared again in OnDisable.
        UIHandler.Instance.PlayerProfileUIManager = this;
        InitilizeData();
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }
        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + string.Empty;
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "Profile", null);

        Custom();

    }

    /// <summary>
    /// The Custom and CustomWithQuit builds hide the chip object and stop the settings image from
    /// taking raycasts. Free, Premium and any other build type leave both untouched.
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
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
        }
    }
    /// <summary>
    /// Greys the messages background and counter to the configured colour when the count is zero or
    /// below.
    /// </summary>
    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }
    void InitilizeData()
    {
        GameManager l_GM = GameManager._instance;
        PlayerProfilerHandler l_PPHandler = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImg.sprite = l_PPHandler.PlayerImage;
        _RankFillImage.fillAmount = l_PPHandler.GetCurrentProgression;
        _LevelText.text = l_PPHandler.PlayerLevelNo + string.Empty;
        // When already logged in through Facebook, the toggle moves from 0 to 1, which shows
        // "LOGOUT" and keeps the login state as LoginFromFB.
        if (l_GM._PlayerLoginState == ePlayerLoginState.LoginFromFB)
        {
            _RewardsButton.SetActive(false);
            OnFBLogin();
        }

        _PlayerName.text = l_PPHandler.PlayerName;
        _GamesWonText.text = ":\t\t" + l_PPHandler.TotalGamesWon;
        _ChallengesClearedText.text = ":\t\t" + GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI;
        // Casting truncates toward zero and negatives are clamped, so 37.9 shows "37%" and -2.5
        // shows "0%".
        int lWinPercentageValue = (int)l_PPHandler.WinPercentage;
        if (lWinPercentageValue < 0)
        {
            lWinPercentageValue = 0;
        }
        _WinPercentageText.text = ":\t\t" + lWinPercentageValue + "%";
        _WinStreakText.text = ":\t\t" + l_PPHandler.PlayerWinStreak;
        _OverallAccuracyText.text = ":\t\t" + GameManager._instance._PlayerProfilerHandlerRef.OverallAccuracy + "%";
        _TotalEarningsText.text = ":\t\t" + l_PPHandler.TotalEarnings;
        _TotalCoinsText.text = ":\t\t" + l_PPHandler.PlayerTotalCoins;
        _PlayerImage.sprite = l_PPHandler.PlayerImage;
        _PlayerNameText.text = l_PPHandler.PlayerName;
        _CoinsText.text = l_PPHandler.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = l_PPHandler.GetCurrentProgression;
        _LevelNoText.text = l_PPHandler.PlayerLevelNo + string.Empty;

    }

    /// <summary>
    /// Ignores presses while animating, and plays the click sound for every other press, even one
    /// that then does nothing.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        SoundManager.Instance.PlaySFX("ButtonClick");
        switch (pItem.name)
        {
            case "FreeCoinsBut":
                LoadNewScreen(transform.name, "FreeCashScreen", _ScreenManager);
                break;
            case "MessageBut":
                // Matches the greyed-out counter: the messages screen opens only when there is at
                // least one message.
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0) return;
                LoadNewScreen(transform.name, "MessagesScreen", _ScreenManager);
                break;
            case "AddCoinsBut":
                // Tab 4 is the coin purchase tab of the shop.
                UIHandler.Instance.SelectedShopTabID = 4;//coin purcahse id is 4.
                LoadNewScreen(transform.name, "ShopScreen", _ScreenManager);
                break;
            case "CloseBut":
                OnBackActions();
                break;
            case "AchievementBut":
                OnAchievementClicked();
                break;
            case "FBLoginBut":
                OnFBLogin();
                break;
            case "ImgEditBut":
                // Blocks input on this screen and records that a popup is open for back handling.
                // The avatar picker then opens in the second popup manager without closing this
                // screen, and OnAvatarChanged refreshes both images.
                _ScreenManager.DisableInput();
                UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.PopupScreenActived;
                LoadNewScreen(null, "AvatarSelection", UIHandler.Instance.PopUpScreenManager2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Both branches clear the sub-screen source and the popup flag, then close this screen. The
    /// main menu opens in the OScene mode, and the pre-play popup opens in any other mode.
    /// </summary>
    void OnBackActions()
    {
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.OScene)
        {
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
            GameManager._instance._IsPopUpActivated = false;
            LoadNewScreen(transform.name, "MainMenu", UIHandler.Instance.MainScreenManager, _ScreenManager);
        }
        else
        {
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
            GameManager._instance._IsPopUpActivated = false;
            LoadNewScreen(transform.name, "PrePlayPopup", UIHandler.Instance.MainScreenManager, _ScreenManager);
        }
    }

    public override void OnBackButtonPressed()
    {
        OnBackActions();
    }
    /// <summary>
    /// Updates the rewards button, the label and GameManager's login state together, so the toggle
    /// value and the login state stay matched.
    /// </summary>
    void OnFBLogin()
    {
        miFBLoginID = 1 - miFBLoginID;
        if (miFBLoginID.Equals(0))
        {
            _RewardsButton.SetActive(true);
            _LoginText.text = "LOGIN";
            GameManager._instance._PlayerLoginState = ePlayerLoginState.AsGuest;
        }
        else
        {
            _RewardsButton.SetActive(false);
            _LoginText.text = "LOGOUT";
            GameManager._instance._PlayerLoginState = ePlayerLoginState.LoginFromFB;
        }
    }

    /// <summary>
    /// Saves the shown name and clears the label, so the label then mirrors what is typed through
    /// OnNameChanging.
    /// </summary>
    public void OnInputFieldEnter()
    {
        mPreviousName = _PlayerName.text;
        _PlayerName.text = string.Empty;
    }
    public void OnNameChanging()
    {
        _PlayerName.text = _InputFiled.text;
    }
    /// <summary>
    /// An empty entry restores the saved name and changes no stored data. A non-empty entry updates
    /// the profile handler and both name labels.
    /// </summary>
    public void OnNameChangesCompleted()
    {
        string l_Name = _InputFiled.text;

        if (string.IsNullOrEmpty(l_Name))
        {
            _PlayerName.text = mPreviousName;
        }
        else
        {
            _PlayerName.text = _InputFiled.text;
            GameManager._instance._PlayerProfilerHandlerRef.PlayerName = _InputFiled.text;
            _PlayerNameText.text = _PlayerName.text;

        }
    }

    void OnAchievementClicked()
    {
        Debug.Log("Load Achievments Screen");
    }

    /// <summary>
    /// Both image widgets show the player image, so both are reloaded from the profile handler.
    /// </summary>
    public void OnAvatarChanged()
    {
        _PlayerImg.sprite = GameManager._instance._PlayerProfilerHandlerRef.PlayerImage;
        _PlayerImage.sprite = GameManager._instance._PlayerProfilerHandlerRef.PlayerImage;
    }
    private void OnDisable()
    {
        UIHandler.Instance.PlayerProfileUIManager = null;
    }
}
