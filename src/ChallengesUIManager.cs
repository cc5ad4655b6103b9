/*
 * Drives the challenge room selection screen. It fades the screen in and paints each opponent card
 * as defeated, current or locked, based on the player's highest unlocked index. It also fills the
 * player header from the profile handler. Taps arrive through OnSelectedEvent or onAISelected and
 * lead into CheckBetStatusWithAI, which checks the unlock index and the entry fee and, on success,
 * schedules OnMatchDetailsLoad one second later. Scroll callbacks gate that path:
 * OnScrollerValueChanged clears mIsAllowInput, OnScrollerStopped sets it again, and
 * ChangeBulletInfo maps the scrollbar position to the settled room that the Play button enters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ChallengesUIMAnager : GuiItemsManagerExtended
{
    [SerializeField] private Image _PlayerImage;
    [SerializeField] private Text _PlayerNameText;
    [SerializeField] private Text _CoinsText;
    [SerializeField] private Image _RankFillImg;
    [SerializeField] private Text _LevelNoText;
    [SerializeField] private Text _MessagesText;
    [SerializeField] private Button PlayButton;
    /// <summary>
    /// XP granted and entry fee per room, read with the same zero-based room index as the card
    /// arrays; ChangeBulletInfo also takes _EntryCoins.Length as the room count.
    /// </summary>
    [SerializeField] private float[] _xp;
    [SerializeField] private int[] _EntryCoins;
    /// <summary>
    /// InitializeData loops over _BGs.Length and indexes every per-card array with the same
    /// counter, so those arrays need at least that many entries.
    /// </summary>
    [SerializeField] private Image[] _BGs;
    [SerializeField] private Image[] _InfoImg;

    [SerializeField] private Image[] _PlayerBGs;
    [SerializeField] private Image[] _PlayerImgs;
    [SerializeField] private Image[] _PlayerNameBGs;
    [SerializeField] private Text[] _PlayerNameTexts;

    [SerializeField] private GameObject _LeftArrow;
    [SerializeField] private GameObject _RightArrow;

    [SerializeField] private Sprite _DefetedBG;
    [SerializeField] private Sprite _LockedBG;
    [SerializeField] private Sprite ChallengBG;
    [SerializeField] private Sprite _Defeted;
    [SerializeField] private Sprite _Locked;
    [SerializeField] private ScrollSnap _scrollRef;
    [SerializeField] private Scrollbar _scrollBarRef;
    [SerializeField] private Image _MessagesBG;
    [SerializeField] private Color _DisableColor;
    [SerializeField] private Image[] _Dots;
    [SerializeField] private Color _DotEnableColor;
    [SerializeField] private Color _DotDisableColor;
    [SerializeField] private Text[] _RoomInfoText;
    [SerializeField] private Text[] _EntryCoinsText;
    public Color _LockedColor;
    /// <summary>
    /// Set once a match is being entered, so later selections return early; it is not reset in this
    /// class.
    /// </summary>
    public bool mIsButtonPressed = false;
    /// <summary>
    /// Cleared while the room scroller moves and set again when it stops, so a card tap during a
    /// scroll does not start a match.
    /// </summary>
    public bool mIsAllowInput = false;
    /// <summary>
    /// Index of the pagination dot currently lit; -1 means none has been lit yet.
    /// </summary>
    private int mPreviousActivedDotID = -1;
    /// <summary>
    /// Zero-based room the scroller last settled on; the Play button enters this room.
    /// </summary>
    [SerializeField]
    private int SettledRoomID = 0;
    [SerializeField]
    private CanvasGroup _canvasGruoup;

    public GameObject _GoGetchip;
    public GameObject _SettingBtn;
    void Awake()
    {
        Debug.Log("Awake.....");
        // Registers this instance as the current challenges screen; OnDisable clears the UIHandler
        // reference again, but the GameManager one stays set.
        UIHandler.Instance.Challenges1UIManagerRef = this;
        GameManager._instance._ChallengesUIMAnagerRef = this;
        // Fades the canvas group in from whatever alpha it starts at.
        StartCoroutine(SetAlpha());
        mIsAllowInput = true;
        SoundManager.Instance.PlayBGMusic("MainMenu", 1.0f);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "ChallengesRoomSelection");
        Custom();
    }

    void Custom()
    {
        // Free and Premium builds keep the default layout. Both custom build types hide the
        // get-chips object and turn off raycasts on the settings button image, so it no longer
        // takes taps.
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
    /// Each pass waits 0.005 s, adds 0.025 to alpha and starts a fresh copy of itself, so an alpha
    /// of 0 reaches 1 after 40 passes; the chain ends once alpha is at least 1.
    /// </summary>
    IEnumerator SetAlpha()
    {

        yield return new WaitForSeconds(0.005f);
        if (_canvasGruoup.alpha >= 1.0f)
        {
            StopCoroutine(SetAlpha());
            yield break;
        }
        else
        {
            _canvasGruoup.alpha += 0.025f;
            StartCoroutine(SetAlpha());
        }
    }

    void Start()
    {
        Debug.Log("Start");
        BeginEntry();
        InitializeData();

        // With no messages the badge is greyed out, and MessageBut also ignores taps in that case.
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }

        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + "";

        // Achievement entries 1 and 11 are sent only when the highest unlocked index equals
        // exactly 1 or 15.
        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI == 1)
        {
            AchievementHandler.Instance.Achievements[1].SendAchievementData();
        }

        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI == 15)
        {
            AchievementHandler.Instance.Achievements[11].SendAchievementData();
        }
    }

    void InitializeData()
    {
        // Ends as the highest card index in the unlocked range and becomes the scroller's starting
        // page.
        int tLastUnlockedIndex = 0;

        for (int i = 0; i < _BGs.Length; i++)
        {
            int mAICount = GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI;

            // Cards 0 through PlayerMaxUnlockedAI are open, and reaching card i marks card i-1 as
            // defeated. Example with PlayerMaxUnlockedAI 2 and 15 cards: cards 0 and 1 end
            // defeated, card 2 shows the challenge background, cards 3 to 14 are locked, and
            // tLastUnlockedIndex ends at 2.
            if (i <= mAICount)
            {
                if (i != 0)
                {
                    _BGs[i - 1].sprite = _DefetedBG;
                    _InfoImg[i - 1].sprite = _Defeted;
                    _InfoImg[i - 1].gameObject.SetActive(true);
                }

                tLastUnlockedIndex = i;

                _BGs[i].sprite = ChallengBG;
                _InfoImg[i].gameObject.SetActive(false);
                continue;
            }
            else
            {
                // Locked cards get the locked sprites, are tinted with _LockedColor, and show the
                // unlock hint and their own entry fee.
                _InfoImg[i].sprite = _Locked;
                _BGs[i].sprite = _LockedBG;
                _PlayerBGs[i].color = _LockedColor;
                _PlayerImgs[i].color = _LockedColor;
                _PlayerNameBGs[i].color = _LockedColor;
                _PlayerNameTexts[i].color = _LockedColor;
                _RoomInfoText[i].text = "   DEFEAT PREVIOUS PLAYER TO UNLOCK";
                _EntryCoinsText[i].text = "ENTRY FEE : " + _EntryCoins[i];
            }
        }

        // When every card is unlocked, the loop has no later card to mark the last one as
        // defeated, so that is done here.
        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI >= _BGs.Length)
        {
            _BGs[_BGs.Length - 1].sprite = _DefetedBG;
            _InfoImg[_BGs.Length - 1].sprite = _Defeted;
            _InfoImg[_BGs.Length - 1].gameObject.SetActive(true);
        }

        _scrollRef.SetInitialScrollPos(tLastUnlockedIndex);

        var lPlayerProfilerHandler = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImage.sprite = lPlayerProfilerHandler.PlayerImage;
        _PlayerNameText.text = lPlayerProfilerHandler.PlayerName;
        _CoinsText.text = lPlayerProfilerHandler.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = lPlayerProfilerHandler.GetCurrentProgression;
        _LevelNoText.text = lPlayerProfilerHandler.PlayerLevelNo + "";
    }

    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        // Taps are ignored while the screen is animating.
        if (mbAnimating)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        // GUI item names that parse to 1 through 15 are one-based opponent ids and are passed on
        // as zero-based indexes. A name that does not parse leaves mSelectedAiID at 0 and falls
        // through to the named buttons.
        UIHandler.Instance.mSelectedAiID = 0;
        int.TryParse(pItem.name, out UIHandler.Instance.mSelectedAiID);
        if (UIHandler.Instance.mSelectedAiID > 0 && UIHandler.Instance.mSelectedAiID < 16)
        {
            CheckBetStatusWithAI(UIHandler.Instance.mSelectedAiID - 1);

            return;
        }
        switch (pItem.name)
        {
            case "PlayButton":
                // Play enters the settled room, and mSelectedAiID is kept one-based to match the
                // card ids.
                UIHandler.Instance.mSelectedAiID = (SettledRoomID + 1);
                CheckBetStatusWithAI(SettledRoomID);
                break;
            case "ProfileButton":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Challenges;
                LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "FreeCoinsBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Challenges;
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "AddCoinsBut":
                // Opens the shop on tab 4.
                UIHandler.Instance.SelectedShopTabID = 4;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Challenges;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "SettingsBut":
                UIHandler.Instance.SettingScreenSource = eSettingScreenSource.Challenges;
                LoadNewScreen(transform.name, "SettingsScreen", _ScreenManager);
                break;
            case "ShopBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Challenges;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "MessageBut":
                // Taps do nothing when there are no messages, matching the greyed badge set in
                // Start.
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                {
                    return;
                }
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Challenges;
                LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "GameCenterBut":
                break;
            case "BackBut":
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

    /// <summary>
    /// Takes a zero-based room index and checks, in order: the input gate, the already-pressed
    /// gate, the unlock rule, then the coin balance.
    /// </summary>
    void CheckBetStatusWithAI(int pSelectedAIId)
    {
        Debug.Log("CheckBetStatusWithAI");
        if (!mIsAllowInput)
        {
            return;
        }
        if (mIsButtonPressed)
        {
            return;
        }

        // Index i counts as open when i <= PlayerMaxUnlockedAI, the same rule InitializeData uses
        // to draw the cards.
        if (pSelectedAIId > GameManager._instance._PlayerProfilerHandlerRef.PlayerMaxUnlockedAI)
        {
            Debug.Log("pSelectedAIId");
            LoadNewScreen(null, "OpponentLocked", UIHandler.Instance.PopUpScreenManager2);
            return; 
        }
        GameManager tempGameControllerRef = GameManager._instance;

        // The fee check reads _EntryCoins even for room 0, but room 0 records a bet of 0.
        if (tempGameControllerRef._PlayerProfilerHandlerRef.PlayerTotalCoins >= _EntryCoins[pSelectedAIId])
        {
            Debug.Log("CheckBetStatusWithAI");
            // Locks out further selections and blocks raycasts on this screen's CanvasGroup during
            // the one-second delay before OnMatchDetailsLoad.
            mIsButtonPressed = true;

            GetComponent<CanvasGroup>().blocksRaycasts = false;
            UIHandler.Instance.CurrentXPPoints = (int)_xp[pSelectedAIId];

            if (pSelectedAIId.Equals(0))
            {
                UIHandler.Instance.CurrentBetAmount = 0;
            }
            else {

                UIHandler.Instance.CurrentBetAmount = _EntryCoins[pSelectedAIId];
            }
            tempGameControllerRef._AIControllerRef._CurrentAIId = pSelectedAIId;
            tempGameControllerRef._AIControllerRef.isEditMode = true;
            Invoke("OnMatchDetailsLoad", 1.0f);
            // The analytics event uses the one-based id stored in mSelectedAiID.
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Challenges_AI " + UIHandler.Instance.mSelectedAiID + "_Enter");
        }
        else
        {
            // Not enough coins: the out-of-coins popup opens with ChallengeOutOfCoins recorded as
            // its source.
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.ChallengeOutOfCoins;
            LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);
        }
    }

    public void onAISelected(GameObject pAIButton)
    {
        if (mbAnimating)
        {
            return;
        }

        int lSelectedAIId = 0;
        lSelectedAIId = int.Parse(pAIButton.name);
        CheckBetStatusWithAI(lSelectedAIId - 1);
    }
    public void ChangeBulletInfo()
    {
        // Maps the scrollbar position to a room. A value of 0.5 with 15 fees gives floor(7.5) = 7.
        // A value of 1 gives 15, which fails the dot-count check for 15 dots and leaves the dot
        // and SettledRoomID unchanged.
        int tRoomIndex = Mathf.FloorToInt(_scrollBarRef.value * _EntryCoins.Length);

        // Only a change of room lights the new dot, dims the previous one and updates
        // SettledRoomID.
        if (tRoomIndex < _Dots.Length && tRoomIndex != mPreviousActivedDotID)
        {
            _Dots[tRoomIndex].color = _DotEnableColor;
            if (mPreviousActivedDotID >= 0)
            {
                _Dots[mPreviousActivedDotID].color = _DotDisableColor;
            }
            mPreviousActivedDotID = tRoomIndex;
            SettledRoomID = tRoomIndex;
        }
        // Index 0 hides the left arrow and index 14 is treated as the last room and hides the
        // right one; the checks below show each arrow again everywhere in between.
        if (tRoomIndex.Equals(0))
        {
            _LeftArrow.SetActive(false);
        }
        else if (tRoomIndex.Equals(14))
        {
            _RightArrow.SetActive(false);
        }

        if (tRoomIndex > 0)
        {
            _LeftArrow.SetActive(true);

        }
        if (tRoomIndex < 14)
        {
            _RightArrow.SetActive(true);
        }
        
        }
    void OnDisable()
    {
        // Drops the UIHandler registration made in Awake.
        UIHandler.Instance.Challenges1UIManagerRef = null;
        StopCoroutine(SetAlpha());


    }
    void OnMatchDetailsLoad()
    {
        // Runs through Invoke one second after a successful CheckBetStatusWithAI, and marks the
        // mode as offline multiplayer before the match details screen loads.
        UIHandler.Instance.GamePlayType = eGameplayScreenType.OfflineMultiplayer;
        LoadNewScreen(transform.name, "MatchDetailsScreen", _ScreenManager);
    }
    public void OnScrollerValueChanged()
    {
        // Called while the scroller moves; it blocks CheckBetStatusWithAI and the Play button
        // until OnScrollerStopped runs.
        mIsAllowInput = false;
        PlayButton.interactable = false;
    }

    public void OnScrollerStopped()
    {
        mIsAllowInput = true;
        PlayButton.interactable = true;
    }
    public override void OnBackButtonPressed()
    {
        // Hardware back is ignored while a popup is open.
        if(!GameManager._instance._IsPopUpActivated)
            LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
    }
}
