/*
 * Runs the 1-on-1 room-selection screen. Awake registers the screen with UIHandler and
 * GameManager, fades the canvas in, allows input and applies build-type tweaks. Start moves the
 * ScrollSnap to the highest room the player can afford, or to page 1 during the tutorial, and
 * fills in the profile and entry-fee labels. Scroll callbacks keep mIsAllowInput, the play button,
 * the page dots, the arrows and SettledRoomID in step with the scrollbar. A room button or
 * PlayButton calls CreateRoom, which checks internet and coins, sets the bet and AI accuracy, and
 * then LoadOfflineMode picks an AI and opens OpponentSelectionScreen one second later through
 * OnRoomCreated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Holds the setup for one room: its entry fee and the Accuracy array that is copied to
/// PlayerSamples when the room is entered. A room's place in _RoomInfo is its room index, and the
/// button named "n" maps to index n-1.
/// </summary>
[System.Serializable]
class RoomInfo
{
    public int EntryCoins;
    public int[] Accuracy;
}

public class Play1on1UIManager : GuiItemsManagerExtended
{
    [SerializeField]
    RoomInfo[] _RoomInfo;
    [SerializeField]
    Text[] _EntryCoinsText;
    [SerializeField]
    Text _TotalEntryCoins;
    [SerializeField]
    Text _TotalPrizeCoins;
    [SerializeField]
    Image _PlayerImage;
    [SerializeField]
    Text _PlayerNameText;
    [SerializeField]
    Text _CoinsText;
    [SerializeField]
    Image _RankFillImg;
    [SerializeField]
    Text _LevelNoText;
    [SerializeField]
    Text _MessagesText;
    [SerializeField]
    Button PlayButton;
    [SerializeField]
    GameObject _LeftArrow;
    [SerializeField]
    GameObject _RightArrow;
    [SerializeField]
    ScrollSnap _scrollRef;
    [SerializeField]
    Scrollbar _scrollBarRef;
    [SerializeField]
    Image _MessagesBG;
    [SerializeField]
    Color _DisableColor;
    [SerializeField]
    Image[] _Dots;
    [SerializeField]
    Color _DotEnableColor;
    [SerializeField]
    Color _DotDisableColor;
    [SerializeField]
    CanvasGroup _canvasGruoup;
    [SerializeField]
    GameObject HandRef;
    /// <summary>
    /// -1 means no dot is lit yet, so the first ChangeBulletInfo call lights a dot without clearing
    /// another.
    /// </summary>
    int mPreviousActivedDotID = -1;

    long currentBetCoins;
    public bool mIsAllowInput;
    public int RoomID;


    public GameObject _GoGetchip;
    public GameObject _SettingBtn;

    /// <summary>
    /// Holds the room index the scroller last settled on. PlayButton enters this room.
    /// </summary>
    int SettledRoomID;
    /// <summary>
    /// Set while a room entry is pending so that a second tap returns early. OnRoomCreated and
    /// OnRoomCreationFailed clear it.
    /// </summary>
    bool mIsButtonPressed;
    static int mLastSelectedPage = 1;

    void Awake()
    {
        // The UIHandler reference is cleared when this screen is left. The GameManager reference
        // stays set, and the pause popup reads RoomID through it.
        UIHandler.Instance.Play1on1UIManagerRef = this;
        GameManager._instance.Play1on1UIManagerRef = this;
        SoundManager.Instance.PlayBGMusic("MainMenu", 1.0f);
        StartCoroutine(SetAlpha());
        mIsAllowInput = true;
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "1ON1RoomSelection", null);

        Custom();
    }

    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget=false;
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each pass waits, adds 0.025 to the alpha and starts a new copy of itself until the alpha
    /// reaches 1. From 0 this takes about 40 passes.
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


    void Start()
    {
        Debug.Log("Start132");
        BeginEntry(null);

        // Counts rooms from index 0 and stops at the first one the player cannot afford. With fees
        // 1000, 2000 and 5000 and a balance of 2500 the count is 2, so the scroller starts at
        // index 1.
        int lAffordableRooms = 0;


        for (int i = 0; i < _RoomInfo.Length; i++)
        {
            if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins >= _RoomInfo[i].EntryCoins)
            {
                lAffordableRooms++;

            }
            else
            {
                break;
            }
        }

        // The tutorial pins the scroller to page 1 and shows the hand pointer. OnRoomCreated hides
        // the hand and ends the tutorial.
        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerOnlineModeTutorialStatus)
        {
            _scrollRef.SetInitialScrollPos(1);
            HandRef.SetActive(true);
        }
        else
        {
            _scrollRef.SetInitialScrollPos(lAffordableRooms - 1);
        }
        InitilizeData();

        // With no messages the badge is greyed out, and MessageBut also ignores taps.
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }
        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + string.Empty;

        // Labels are filled from index 1 onward. Room 0's fee label is not filled here because
        // CreateRoom prices room 0 from the player's balance.
        for (int i = 1; i < _EntryCoinsText.Length; i++)
        {
            _EntryCoinsText[i].text = "ENTRY FEE : " + _RoomInfo[i].EntryCoins;
        }


    }

    void InitilizeData()
    {
        PlayerProfilerHandler playerref = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImage.sprite = playerref.PlayerImage;
        _PlayerNameText.text = (playerref.PlayerName);
        _CoinsText.text = playerref.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = playerref.GetCurrentProgression;
        _LevelNoText.text = playerref.PlayerLevelNo + string.Empty;
    }

    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }


    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating == true)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        // RoomID is reset to 0 first, and TryParse leaves it at 0 for non-numeric names, so named
        // buttons fall through to the switch. Only "1" sets _IsAllChallange to true.
        RoomID = 0;
        int.TryParse(pItem.name, out RoomID);
        if (RoomID > 0 && RoomID < 11)
        {
            if (RoomID == 1)
            {
                GameManager._instance._IsAllChallange = true;
            }
            else
            {
                GameManager._instance._IsAllChallange = false;
            }

            CreateRoom("AllIn1Challenge", RoomID - 1);
        }
        else
            switch (pItem.name)
            {

                case "PlayButton":
                    // RoomID is kept one above the index to match the numbered buttons, which the
                    // analytics strings and the pause popup use.
                    RoomID = SettledRoomID + 1;
                    CreateRoom("AllIn1Challenge", SettledRoomID);

                    break;

                case "ProfileButton":
                    UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                    break;

                case "AddCoinsBut":

                    // AddCoinsBut preselects shop tab 4. ShopBut opens the shop without changing
                    // SelectedShopTabID.
                    UIHandler.Instance.SelectedShopTabID = 4;
                    UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                    break;
                case "FreeCoinsBut":

                    UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                    break;

                case "SettingsBut":

                    UIHandler.Instance.SettingScreenSource = eSettingScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "SettingsScreen", _ScreenManager);
                    break;

                case "ShopBut":

                    UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                    break;
                case "MessageBut":
                    if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                    {
                        return;
                    }
                    UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Play1On1;
                    LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);


                    break;

                case "LeaderBoardBut":
                    break;

                case "BackBut":
                    // Back does nothing while another popup is active.
                    if (!GameManager._instance._IsPopUpActivated)
                        LoadNewScreen(transform.name, "MainMenu", _ScreenManager);

                    break;
                case "RightArrowBut":
                    _scrollRef.NextScreenCommand();
                    break;
                case "LeftArrowBut":
                    _scrollRef.PrevScreenCommand();
                    break;
                default:
                    break;
            }

    }

    void CreateRoom(string pRoomName, int pRoomId)
    {
        // mIsAllowInput is false while the scroller is moving, so room entry is ignored until
        // OnScrollerStopped runs.
        if (mIsAllowInput.Equals(false))
            return;

        // Without internet, the source is recorded and InternetInfoScreen opens as a popup, and no
        // room is entered.
        if (!InternetConnectivityHandler.Instance.IsInternetAvailable)
        {
            Debug.Log("InternetInfoScreen");
            UIHandler.Instance.InternetInfoSource = eInternetInfoSource.Play1On1;
            LoadNewScreen(null, "InternetInfoScreen", UIHandler.Instance.PopUpScreenManager);
            return;
        }


        GameManager _instance = GameManager._instance;
        long pCoins = _instance._PlayerProfilerHandlerRef.PlayerTotalCoins;
        // Room index 0 needs at least 1000 coins. The bet is the fee of the highest room whose fee
        // is strictly below the balance. With fees 1000, 2000 and 5000, a balance of 3000 bets
        // 2000 and a balance of exactly 2000 bets 1000. If no fee is below the balance,
        // CurrentBetAmount stays unchanged.
        if (pRoomId.Equals(0))
        {
            if (pCoins >= 1000)
            {
                if (mIsButtonPressed)
                    return;
                _instance._EnvironmentSelectionRef.SetEnviID = pRoomId;
                // Raycasts are blocked and mIsButtonPressed is set before loading so a second tap
                // cannot start another room.
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                mIsButtonPressed = true;
                for (int i = _RoomInfo.Length - 1; i >= 0; i--)
                {
                    if (pCoins > _RoomInfo[i].EntryCoins)
                    {
                        UIHandler.Instance.CurrentBetAmount = _RoomInfo[i].EntryCoins;

                        break;
                    }
                }
                currentBetCoins = pCoins;
                // Room 0's accuracy is copied only when the game mode is already Play1On1. For
                // other rooms it is always copied.
                if (GameManager._instance._GameMode == eGameMode.Play1On1)
                {
                    PlayerSamples.Instance.Accuracy = _RoomInfo[0].Accuracy;
                }
                LoadOfflineMode(pRoomName, pRoomId);
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "1 ON 1_RoomID " + RoomID + "_Enter", null);
            }
            else
            {
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.OneOn1OutOfCoins;
                LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);
            }

        }
        else
        {
            // For other rooms the balance must be at least the fee, and the bet equals that fee.
            if (_instance._PlayerProfilerHandlerRef.PlayerTotalCoins >= _RoomInfo[pRoomId].EntryCoins)
            {
                if (mIsButtonPressed)
                    return;
                _instance._EnvironmentSelectionRef.SetEnviID = pRoomId;
                gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                mIsButtonPressed = true;
                currentBetCoins = _RoomInfo[pRoomId].EntryCoins;
                UIHandler.Instance.CurrentBetAmount = currentBetCoins;
                PlayerSamples.Instance.Accuracy = _RoomInfo[pRoomId].Accuracy;
                LoadOfflineMode(pRoomName, pRoomId);
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "1 ON 1_RoomID " + RoomID + "_Enter", null);
            }
            else
            {
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.OneOn1OutOfCoins;
                LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);
            }
        }
    }

    void LoadOfflineMode(string pRoomName, int pRoomId)
    {
        // Random.Range with int bounds excludes the maximum, so the rematch count is 0 or 1.
        GameManager._instance._RematchCount = UnityEngine.Random.Range(0, 2);
        // In edit mode the AI id is the room index. Otherwise SetMatchedAIID chooses it.
        if (GameManager._instance._AIControllerRef.isEditMode)
        {
            GameManager._instance._AIControllerRef._CurrentAIId = pRoomId;
        }
        else
        {
            GameManager._instance._AIControllerRef.SetMatchedAIID();
        }

        // Invoke runs on scaled time, so OnRoomCreated fires one scaled second later.
        Invoke("OnRoomCreated", 1.0f);
    }

    void OnRoomCreated()
    {

        //FTUE
        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerOnlineModeTutorialStatus)
        {

            HandRef.SetActive(false);
            GameManager._instance._PlayerProfilerHandlerRef.PlayerOnlineModeTutorialStatus = false;
        }
        //FTUE
        UIHandler.Instance.Play1on1UIManagerRef = null;
        LoadNewScreen(transform.name, "OpponentSelectionScreen", _ScreenManager);
        mIsButtonPressed = false;
    }
    void OnRoomCreationFailed()
    {
        mIsButtonPressed = false;
    }

    public void ChangeBulletInfo()
    {
        // The scrollbar value from 0 to 1 is scaled by the room count and floored. With 5 rooms,
        // 0.5 gives 2. A value of 1.0 gives 5, and with 5 dots that fails the bounds check, so the
        // dots and SettledRoomID keep their last values.
        int currentSelectedId = Mathf.FloorToInt((_scrollBarRef.value * _RoomInfo.Length));

        if (currentSelectedId < _Dots.Length && currentSelectedId != mPreviousActivedDotID && currentSelectedId >= 0)
        {
            _Dots[currentSelectedId].color = _DotEnableColor;
            if (mPreviousActivedDotID >= 0)
                _Dots[mPreviousActivedDotID].color = _DotDisableColor;
            mPreviousActivedDotID = currentSelectedId;
            SettledRoomID = currentSelectedId;
        }


        // The left arrow hides at index 0 and the right arrow hides only at an index equal to the
        // room count. The checks below show the left arrow again above 0 and the right arrow below
        // the last index.
        if (currentSelectedId.Equals(0))
        {
            _LeftArrow.SetActive(false);
        }
        else if (currentSelectedId.Equals(_RoomInfo.Length))
        {
            _RightArrow.SetActive(false);
        }


        if (currentSelectedId > 0 && !_LeftArrow.activeSelf)
        {
            _LeftArrow.SetActive(true);
        }
        if (currentSelectedId < _RoomInfo.Length - 1)
        {
            _RightArrow.SetActive(true);
        }
    }
    /// <summary>
    /// While the scroller moves, room entry and the play button are disabled. OnScrollerStopped
    /// enables both again.
    /// </summary>
    public void OnScrollerValueChanged()
    {
        mIsAllowInput = false;
        PlayButton.interactable = false;


    }

    public void OnScrollerStopped()
    {
        mIsAllowInput = true;
        PlayButton.interactable = true;
    }

    /// <summary>
    /// Back is ignored while a popup is open. Otherwise it clears the UIHandler reference and opens
    /// MainMenu.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        if (!GameManager._instance._IsPopUpActivated)
        {
            UIHandler.Instance.Play1on1UIManagerRef = null;
            LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
            StopCoroutine(SetAlpha());
        }

    }
}
