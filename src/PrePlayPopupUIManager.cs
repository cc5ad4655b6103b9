/*
 * Shows the pre-play popup: player summary, selected table, remaining shuffle count and buttons
 * that open shop and other sub-screens. Awake starts a fade-in, fills the widgets, reports an
 * analytics event and applies build-specific hiding. Start then sets up the game mode. In the
 * FentaNorScene mode it hides a panel and sets the shuffle count to 5; in the OScene mode
 * InitilizeData has already loaded the count from PlayerPrefs. Sub-screens opened here are marked
 * with the PrePlay source and opened in the sub main screen manager. A rewarded video adds one
 * shuffle and saves the new count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrePlayPopupUIManager : GuiItemsManagerExtended
{
    [SerializeField] Image _PlayerImage;
    [SerializeField] Text _PlayerNameText;
    [SerializeField] Text _CoinsText;
    [SerializeField] Image _RankFillImg;
    [SerializeField] Text _LevelNoText;
    [SerializeField] Text _MessagesText;
    [SerializeField] CanvasGroup _canvasGruoup;
    [SerializeField] Text _RemainigShuffleCount;
    [SerializeField] Image _TableImg;
    [SerializeField] Image _MessagesBG;
    [SerializeField] Color _DisableColor;
    /// <summary>
    /// PanelInFentaNor is hidden in the FentaNorScene mode and shown in every other mode.
    /// </summary>
    public GameObject _GoGetchip, _SettingBtn, PanelInFentaNor;
    public GameObject _PlayBtn;
    void Awake()
    {
        StartCoroutine(SetAlpha());
        InitilizeData();
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_Enter", null);
        Custom();
    }
    /// <summary>
    /// Both play-button methods act only in the M_Sports_Mode state; in any other state the button
    /// stays as it is.
    /// </summary>
    public void PlayButtonDisable()
    {
        if(GameSceneHandler.Instance._eGameStates== GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            _PlayBtn.gameObject.SetActive(false);
        }
    }
    public void PlayButtonEnable()
    {
        if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            _PlayBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Runs after Awake, so in the FentaNorScene mode the count of 5 set here is what the label
    /// finally shows.
    /// </summary>
    void Start()
    {
        PlayerProfilerHandler l_PPHandler = GameManager._instance._PlayerProfilerHandlerRef;
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            PanelInFentaNor.SetActive(false);
           
            GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = false;
            Debug.Log("In FentaNor ");
            l_PPHandler.PlayerShuffleCount = 5;
            _RemainigShuffleCount.text = "COUNT REMAINING : " + l_PPHandler.PlayerShuffleCount;
        }
        else
        {
            PanelInFentaNor.SetActive(true);
        }
    }

    /// <summary>
    /// The Custom and CustomWithQuit builds hide the chip object and make the settings image ignore
    /// raycasts. Free, Premium and any other type change nothing.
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
    /// Raises the canvas alpha by 0.025 about every 0.005 seconds, starting a new run for each
    /// step. From 0 it reaches 1 after 40 steps, and once alpha is 1 or more no further step is
    /// started.
    /// </summary>
    IEnumerator SetAlpha()
    {
        yield return new WaitForSeconds(0.005f);
        if (_canvasGruoup.alpha >= 1)
        {
            StopCoroutine(SetAlpha());
        }
        else
        {
            _canvasGruoup.alpha += 0.025f;
            StartCoroutine(SetAlpha());
        }
    }

    void InitilizeData()
    {
        PlayerProfilerHandler l_PPHandler = GameManager._instance._PlayerProfilerHandlerRef;
        // With zero or fewer messages, the messages background and counter are greyed out.
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }
        _PlayerImage.sprite = l_PPHandler.PlayerImage;
        _PlayerNameText.text = l_PPHandler.PlayerName;
        _CoinsText.text = l_PPHandler.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = l_PPHandler.GetCurrentProgression;
        _LevelNoText.text = l_PPHandler.PlayerLevelNo + string.Empty;

        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.OScene)
        {
            Debug.Log("In Normal ");
            // PlayerPrefs.GetInt returns 0 when the key has never been saved, so a first run shows
            // zero shuffles.
            l_PPHandler.PlayerShuffleCount = PlayerPrefs.GetInt("JShufflCount");
            _RemainigShuffleCount.text = "COUNT REMAINING : " + l_PPHandler.PlayerShuffleCount;
        }
        _TableImg.sprite = GameManager._instance._EnvironmentSelectionRef.GetCurrentTable;


    }

    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }

    /// <summary>
    /// Ignores presses during animation. Each sub-screen button records PrePlay as the source
    /// before opening, so the sub-screen knows where it was opened from.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        SoundManager.Instance.PlaySFX("ButtonClick");
        switch (pItem.name)
        {
            case "AddCoinsBut":
                // Shop tab ids used here: 4 is coins, 3 is tables and 1 is shuffles.
                UIHandler.Instance.SelectedShopTabID = 4;//add coins id is 4.
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "FreeCoinsBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "MessageBut":
                // The messages screen opens only when the count is above zero, matching the
                // greyed-out state.
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0) return;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "ProfileButton":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "TablesBut":
                UIHandler.Instance.SelectedShopTabID = 3;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "ShuffleBut":
                UIHandler.Instance.SelectedShopTabID = 1;//shuffle id.
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.PrePlay;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "ContinueBut":
                // In the M_Sports_Mode state, FentaNorHandler is told the game has started before
                // the loading screen opens. Every mode then sets single-player arcade play and
                // clears any existing power-ups.
                if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
                {
                    FentaNorHandler.Instance.fentaNorGameStarted();
                }
                LoadNewScreen(transform.name, "Loading", _ScreenManager);
                GameManager._instance._GameType = eGameType.SinglePlayer;
                GameManager._instance._GameMode = eGameMode.Arcade;
                GameManager._instance._PowerupsRef.DestroyAllPowerUps();
                break;
            case "BackBut":
                // Same choice as BackButtonActions: the main menu in the OScene mode, otherwise
                // the AreYouSureScreen object is activated instead of closing.
                if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.OScene)
                {
                    LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
                }
                else
                {
                    GameMangerHandle.Instance.AreYouSureScreen.SetActive(true);
                }
                break;
            case "WatchVideoBtn":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, string.Empty, VideoAdsCallBack);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only a Show_Video_Ads reply with the exact status "true" has any effect. It adds one
    /// shuffle, saves the count under the same PlayerPrefs key InitilizeData reads, updates the
    /// label and plays the purchase sound; any other status, or the GetChips type, changes nothing.
    /// </summary>
    void VideoAdsCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        switch (reqType)
        {
            case eEXTERNAL_REQ_TYPE.GetChips:

                break;
            case eEXTERNAL_REQ_TYPE.Show_Video_Ads:
                if (receivedStatus == "true")
                {
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += 1;
                    PlayerPrefs.SetInt("JShufflCount", GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount);
                    _RemainigShuffleCount.text = "COUNT REMAINING : " + GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount;
                    Debug.Log("ShuffleCount--" + GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount);
                    SoundManager.Instance.PlaySFX("Purchase Succesful");
                }
                break;

        }
    }


    /// <summary>
    /// The device back button takes the same path as the on-screen back button.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonActions();
    }
    void BackButtonActions()
    {
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.OScene)
        {
            LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
        }
        else
        {
            GameMangerHandle.Instance.AreYouSureScreen.SetActive(true);
        }
    }


}
