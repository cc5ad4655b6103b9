/*
 * Runs the end-of-match result screen. Awake fades the screen in and applies mode and build rules.
 * Start disables game input, fills in both players' details and settles the result: InitilizeData
 * compares the two players' successful throws and passes draw, win or loss to WinningCalculations,
 * which updates streaks, progression, unlocks and analytics. PlayCoinAnimation spawns coins and
 * arms a per-frame count in Update; when the count ends, Update credits a win and reveals the
 * buttons. OnSelectedEvent routes button presses, and a rematch starts only when
 * mPlayer1RematchStatus and mPlayer2RematchStatus both record acceptance. In 1-on-1 mode the
 * opponent's reply is simulated with random delays and odds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverUIManager : GuiItemsManagerExtended
{
    /// <summary>
    /// Seconds after Start during which isOpponentAvilable stays true. Once ChangeOpponentStatus
    /// clears it, the simulated opponent always declines a rematch.
    /// </summary>
    [SerializeField] private float opponentAvilableTime;
    /// <summary>
    /// Element 0 is shown on a player win and element 1 on an opponent win, so WinningCalculations
    /// needs at least two entries.
    /// </summary>
    [SerializeField] private GameObject[] _Sparks;
    /// <summary>
    /// Number of one-second ticks UpdateResponceWaitingTime counts before reporting that the
    /// opponent declined. It is compared with Equals, so only an exact match ends the wait.
    /// </summary>
    [SerializeField] private int _RematchResponceWaitingTime;

    /// <summary>
    /// Made non-interactable as soon as a restart is scheduled, so buttons cannot be pressed again
    /// during the restart delay.
    /// </summary>
    [SerializeField] private CanvasGroup _CanvasGroup;
    [SerializeField] private Button _PlayAgainButton;
    [SerializeField] private Button _NewMatchButton;
    [SerializeField] private Button _HomeButton;
    [SerializeField] private Button _ShareButton;

    [SerializeField] private Image _PlayerImg;
    [SerializeField] private Text _PlayerName;
    [SerializeField] private Text _PlayerLevelText;
    [SerializeField] private GameObject _PlayerWinText;
    /// <summary>
    /// Its parent object is shown when the local player asks for a rematch in 1-on-1 mode.
    /// </summary>
    [SerializeField] private GameObject _PlayerPlayAgainText;

    [SerializeField] private Image _OpponentImg;
    [SerializeField] private Text _OpponentName;
    [SerializeField] private Text _OpponentLevelNo;
    [SerializeField] private GameObject _OpponentWinText;
    /// <summary>
    /// Its parent is hidden in InitilizeData and shown once the opponent's answer is known. The
    /// Text component on this object is rewritten with that answer.
    /// </summary>
    [SerializeField] private GameObject _OpponentPlayAgainText;

    /// <summary>
    /// Filled in steps by UpdateXPBar up to the profile's current progression.
    /// </summary>
    [SerializeField] private Image _RankFillImg;

    /// <summary>
    /// Rematch agreement state. RestartMatchAgain restarts only when player 1 holds
    /// Player1AcceptedForRematch and player 2 holds Player2AcceptedForRematch.
    /// </summary>
    private ePlayersRematchStatus mPlayer1RematchStatus;
    private ePlayersRematchStatus mPlayer2RematchStatus;

    [SerializeField] private GameObject _Player1Sparks;
    [SerializeField] private GameObject _Player2Sparks;
    [SerializeField] private GameObject _WinBG;

    /// <summary>
    /// Relabelled "NEXT GAME" when the player wins in PlayWinCash mode.
    /// </summary>
    [SerializeField] Text _NewGameText;
    /// <summary>
    /// Starts as the bet, or 100 for a zero bet, and is then counted down to 0 by Update.
    /// </summary>
    [SerializeField] Text _WinAmount;
    [SerializeField] Text _CoinsText;

    /// <summary>
    /// Templates cloned by InstantiateCoins under _WinBG. P1 is used when the player won, P2
    /// otherwise.
    /// </summary>
    [SerializeField]
    GameObject CoinForAnimationP1;
    [SerializeField]
    GameObject CoinForAnimationP2;
    /// <summary>
    /// Counted up together by Update from 0 to mActualBetAmount, so both always show the same
    /// value.
    /// </summary>
    [SerializeField]
    Text _P1WinCoins;
    [SerializeField]
    Text _P2WinCoins;
    /// <summary>
    /// Seconds waited for the other player's rematch answer in the non-AI modes, one increment per
    /// tick.
    /// </summary>
    int mWaitingTime;
    /// <summary>
    /// Level recorded before WinningCalculations runs, so a level-up caused by
    /// IncreaseLevelProgression shows up as a difference.
    /// </summary>
    int mCurrentLevelNo;
    /// <summary>
    /// Set by RestartMatch. While true, UpdateResponceWaitingTime stops rescheduling itself.
    /// </summary>
    bool mIsOtherPlayerWantsToPlayAgain;
    /// <summary>
    /// Set when the simulated opponent asks for a rematch first. Pressing rematch afterwards then
    /// tries to restart at once instead of waiting for a reply.
    /// </summary>
    bool IsOtherPlayerRequestedForRematch;
    /// <summary>
    /// Remembers that the rematch button must stay hidden. InitilizeData hides every button and
    /// Update re-shows them, so Update needs this flag.
    /// </summary>
    bool mIsPlayAgainHidden;

    [SerializeField]
    GameObject CoinForAnimation;

    /// <summary>
    /// Fade target for SetAlpha, a separate group from _CanvasGroup.
    /// </summary>
    [SerializeField]
    CanvasGroup _canvasGruoup;
    /// <summary>
    /// Gates the per-frame coin count in Update. PlayCoinAnimation sets it and Update clears it
    /// when the count completes.
    /// </summary>
    bool isStartAnimateText;
    /// <summary>
    /// Payout used by the coin animation: twice the bet, or 100 when the bet is zero.
    /// </summary>
    private float mActualBetAmount;

    /// <summary>
    /// Ids set in Start and embedded in analytics event names.
    /// </summary>
    private int ChallengeAINumber;
    private int OneOn1AiNumber;

    /// <summary>
    /// Hidden by Custom for Custom and CustomWithQuit builds.
    /// </summary>
    public GameObject _ShareBtn;

    #region LIFI_CYCLE_EVENTS
    void Awake()
    {
        Debug.Log("Gameover");

        // All-challenge games hide the rematch button for good and report achievement 8. The flag
        // is cleared so the next game over does not repeat this.
        if (GameManager._instance._IsAllChallange)
        {
            _PlayAgainButton.gameObject.SetActive(false);
            mIsPlayAgainHidden = true;
            AchievementHandler.Instance.Achievements[8].SendAchievementData();//challenge all computer
            GameManager._instance._IsAllChallange = false;
        }

        // Fade-in, win sound and the GameOver accuracy state start before Start runs.
        StartCoroutine(SetAlpha());
        SoundManager.Instance.PlaySFX("Slot Machine Mega Win", 0.5f);
        GameManager._instance.mAccuracyData = eAccuracyData.GameOver;
        Custom();

        // A full-screen ad is requested with "3" in every mode except sports mode.
        if (GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "3");
        }
    }

    /// <summary>
    /// Each run waits 0.01 s, then either stops once alpha reaches 1 or adds 0.025 and starts a
    /// fresh copy of itself. From alpha 0 that is 40 steps, each lasting at least a frame.
    /// </summary>
    IEnumerator SetAlpha()
    {
        yield return new WaitForSeconds(0.01f);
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

    /// <summary>
    /// BeginEntry and the first PlayCoinAnimation run before InitilizeData. The coin coroutines
    /// read isPlayerWon only after their delay, by which point the rest of Start has finished and
    /// InitilizeData has set it.
    /// </summary>
    void Start()
    {
        BeginEntry();
        PlayCoinAnimation();
        // Registers itself so other code can reach this screen through UIHandler. OnDisable clears
        // the reference.
        UIHandler.Instance.GameOverUIManagerRef = this;
        // Gameplay input is switched off so controls don't respond behind the result screen.
        GameManager._instance.GetInputControlRef.enabled = false;
        InitilizeData();
        // The opponent counts as available until opponentAvilableTime elapses. The coroutine is
        // started by name so the rematch handler can stop it by name.
        isOpponentAvilable = true;
        StartCoroutine("ChangeOpponentStatus");
        // InitilizeData may overwrite this text after a level-up.
        _PlayerLevelText.text = "" + GameManager._instance._PlayerProfilerHandlerRef.PlayerLevelNo;
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, string.Empty);

        // Analytics screen names and entry events differ by mode. In 1-on-1 the room id is read
        // only when Play1on1UIManagerRef exists; otherwise OneOn1AiNumber stays 0.
        if (GameManager._instance._GameMode == eGameMode.Play1On1)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "1ON1GameOver");
            if (UIHandler.Instance.Play1on1UIManagerRef != null)
            {
                OneOn1AiNumber = UIHandler.Instance.Play1on1UIManagerRef.RoomID;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "1 ON 1_RoomID " + OneOn1AiNumber + "_Enter");
            }
        }
        else if (GameManager._instance._GameMode == eGameMode.PlayWinCash)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "ChallengesGameOver");
            ChallengeAINumber = UIHandler.Instance.mSelectedAiID;
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Challenges_AI " + ChallengeAINumber + "_Enter");
        }
    }

    /// <summary>
    /// Hides the share button only for Custom and CustomWithQuit builds; Free and Premium leave it
    /// alone. Update calls this again after revealing the buttons so the build rule is reapplied.
    /// </summary>
    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                _ShareBtn.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _ShareBtn.SetActive(false);
                break;
        }

    }

    /// <summary>
    /// Marks the opponent unavailable after the delay. From then on, WaitForOpponentResponceOffline
    /// always declines.
    /// </summary>
    IEnumerator ChangeOpponentStatus()
    {
        yield return new WaitForSeconds(opponentAvilableTime);
        isOpponentAvilable = false;
    }

    void InitilizeData()
    {
        var gameManagerRef = GameManager._instance;
        var playerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
        // Counted once each time the game over screen initialises.
        ++playerProfilerHandlerRef.TotalGamesPlayed;

        _PlayerName.text = playerProfilerHandlerRef.PlayerName;
        _PlayerImg.sprite = playerProfilerHandlerRef.PlayerImage;
        mCurrentLevelNo = playerProfilerHandlerRef.PlayerLevelNo;

        // A zero bet is shown as 100, matching the payout PlayCoinAnimation and Update use for
        // that case.
        if (UIHandler.Instance.CurrentBetAmount.Equals(0L))
        {
            _WinAmount.text = "" + 100;
        }
        else
        {
            _WinAmount.text = "" + UIHandler.Instance.CurrentBetAmount;
        }

        // PlayWinCash takes the AI's name and image. Play1On1 uses the online opponent's name with
        // the AI image and may simulate an early rematch request. Other modes take Player2's name
        // and image from the players' data and leave the opponent level text unchanged.
        if (gameManagerRef._GameMode == eGameMode.PlayWinCash)
        {
            _OpponentName.text = gameManagerRef._AIControllerRef.GetCurrentAIName;
            _OpponentImg.sprite = gameManagerRef._AIControllerRef.GetCurrentAIImage;
            _OpponentLevelNo.text = "" + UIHandler.Instance.OpponentLevelNo;
        }
        else if (gameManagerRef._GameMode == eGameMode.Play1On1)
        {
            CheckOpponentRequestForRematch();
            _OpponentName.text = gameManagerRef._AIControllerRef.GetOnlineOpponentName();
            _OpponentImg.sprite = gameManagerRef._AIControllerRef.GetCurrentAIImage;
            _OpponentLevelNo.text = "" + UIHandler.Instance.OpponentLevelNo;
        }
        else
        {
            _OpponentName.text = gameManagerRef._PlayersDataRef._Player2Name;
            _OpponentImg.sprite = gameManagerRef._PlayersDataRef._Player2Image;
        }
        // The opponent's reply bubble is hidden until an answer is known.
        _OpponentPlayAgainText.transform.parent.gameObject.SetActive(false);
        mIsOtherPlayerWantsToPlayAgain = false;
        mWaitingTime = 0;
        _CanvasGroup.interactable = true;
        // This session's throw counts are added to the lifetime totals.
        gameManagerRef._PlayerProfilerHandlerRef.TotalThrows += gameManagerRef._PlayerProfilerHandlerRef.NoOfThrowInSession;
        gameManagerRef._PlayerProfilerHandlerRef.TotalSuccessThrows += gameManagerRef._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession;

        // Equal success counts are a draw (0); otherwise the higher count wins. Examples: 5 vs 5
        // gives 0, 6 vs 4 gives 1, 3 vs 7 gives 2. Because equality is handled first, the >= below
        // acts as >.
        if (gameManagerRef._PlayersDataRef._Players[0]._NoOfSuccessThrows.Equals
            (gameManagerRef._PlayersDataRef._Players[1]._NoOfSuccessThrows))
        {
            WinningCalculations(0);
        }
        else if (gameManagerRef._PlayersDataRef._Players[0]._NoOfSuccessThrows >= gameManagerRef._PlayersDataRef._Players[1]._NoOfSuccessThrows)
        {
            // Winning a PlayWinCash game hides rematch for good and relabels the new-game button.
            if (gameManagerRef._GameMode == eGameMode.PlayWinCash)
            {
                _PlayAgainButton.gameObject.SetActive(false);
                mIsPlayAgainHidden = true;
                _NewGameText.text = "NEXT GAME";
            }
            WinningCalculations(1);
            _Player1Sparks.SetActive(true);
        }
        else
        {
            WinningCalculations(2);
            _Player2Sparks.SetActive(true);
        }
        // A level gained through IncreaseLevelProgression shows up as the recorded level being
        // lower than the current one.
        if (mCurrentLevelNo < playerProfilerHandlerRef.PlayerLevelNo)
        {
            _PlayerLevelText.text = "" + playerProfilerHandlerRef.PlayerLevelNo;
            UIHandler.Instance.LoadLevelUpScreen();
        }
        gameManagerRef._InputControllerRef.ResetUserCameraPos();

        GameManager._instance._IsBouncyHit = false;
        UpdateCoinText();

        // All four buttons stay hidden until Update finishes the coin count.
        _HomeButton.gameObject.SetActive(false);
        _PlayAgainButton.gameObject.SetActive(false);
        _NewMatchButton.gameObject.SetActive(false);
        _ShareButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 0 is a draw and only hides the win background, 1 is a player win, 2 is an opponent win. Any
    /// other value does nothing.
    /// </summary>
    void WinningCalculations(int pPlayerID)
    {
        var gameManagerRef = GameManager._instance;
        var playerProfilerRef = gameManagerRef._PlayerProfilerHandlerRef;
        switch (pPlayerID)
        {
            case 0:
                _WinBG.SetActive(false);
                break;
            case 1:
                // Read later by InstantiateCoins to pick the coin template and by Update to decide
                // whether to credit coins.
                isPlayerWon = true;
                PlayCoinAnimation();
                _Sparks[0].SetActive(true);
                _Sparks[1].SetActive(false);
                _PlayerWinText.SetActive(true);

                ++playerProfilerRef.PlayerWinStreak;
                playerProfilerRef.IncreaseLevelProgression(true);

                // With a zero bet, only the selected AI's lock status is updated, in any mode,
                // with no analytics. With a real bet, PlayWinCash updates the lock status and logs
                // a challenge win, and every other mode logs a 1-on-1 room win.
                if (UIHandler.Instance.CurrentBetAmount.Equals(0L))
                {
                    playerProfilerRef.UpdateAILockStatus
                        (UIHandler.Instance.mSelectedAiID);
                }
                else
                {
                    if (gameManagerRef._GameMode == eGameMode.PlayWinCash)
                    {
                        playerProfilerRef.UpdateAILockStatus
                            (UIHandler.Instance.mSelectedAiID);

                        ExternalInterfaceHandler.Instance.SendRequest
                            (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                             "Challenges_AI " + ChallengeAINumber + "_OnGameOverWin");
                    }
                    else
                    {
                        ExternalInterfaceHandler.Instance.SendRequest
                        (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                         "1 ON 1_RoomID " + OneOn1AiNumber + "_OnGameOverWin");
                    }

                }
                if (gameManagerRef._GameMode == eGameMode.PlayWinCash)
                {
                    if (gameManagerRef._AIControllerRef.GetCurrentAIID < playerProfilerRef.PlayerMaxUnlockedAI)
                        return;
                }
                // This count drives achievements 0, 5 and 6 in AchievementForGameOver.
                if (gameManagerRef._GameMode == eGameMode.Play1On1)
                {
                    gameManagerRef._PlayerProfilerHandlerRef.OneOnOneWinCount++;
                }
                break;
            case 2:
                isPlayerWon = false;
                PlayCoinAnimation();
                _Sparks[1].SetActive(true);
                _Sparks[0].SetActive(false);
                _OpponentWinText.SetActive(true);

                // A loss passes false to progression and resets the win streak to 0.
                playerProfilerRef.IncreaseLevelProgression(false);
                playerProfilerRef.PlayerWinStreak = 0;

                // Every mode other than PlayWinCash logs the loss under the 1-on-1 room event
                // name.
                if (gameManagerRef._GameMode == eGameMode.PlayWinCash)
                {
                    ExternalInterfaceHandler.Instance.SendRequest
                        (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                         "Challenges_AI " + ChallengeAINumber + "_OnGameOverLose");
                }
                else
                {
                    ExternalInterfaceHandler.Instance.SendRequest
                               (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                                "1 ON 1_RoomID " + OneOn1AiNumber + "_OnGameOverLose");
                }
                break;
        }
    }

    /// <summary>
    /// Payout is twice the bet, or 100 for a zero bet, and Update moves one sixtieth of it per
    /// frame, so the count takes about 60 frames. Example: a bet of 250 gives a payout of 500 and a
    /// step of about 8.33. coins is not reset here.
    /// </summary>
    void PlayCoinAnimation()
    {
        mActualBetAmount = (UIHandler.Instance.CurrentBetAmount * 2);
        if (mActualBetAmount.Equals(0f))
        {
            mActualBetAmount = 100;
        }
        coinsDecrese = mActualBetAmount;
        mDecrementFactor = mActualBetAmount / 60;
        isStartAnimateText = true;
        for (int i = 0; i < 10; i++)
        {
            // Ten coins are staggered 0.1 s apart, with delays of 0, 0.1 and so on up to 0.9.
            StartCoroutine(InstantiateCoins(i * 0.1f));
        }
    }

    /// <summary>
    /// Runs after every handled button press. The exact equality checks fire only while a count
    /// sits on its threshold: a win streak of 3 or 5, or 1-on-1 wins of 1, 25 or 50.
    /// </summary>
    void AchievementForGameOver()
    {
        var gameManagerRef = GameManager._instance;
        var playerProfilerRef = gameManagerRef._PlayerProfilerHandlerRef;

        if (playerProfilerRef.PlayerWinStreak == 3)
        {
            AchievementHandler.Instance.Achievements[12].SendAchievementData();
        }
        if (playerProfilerRef.PlayerWinStreak == 5)
        {
            AchievementHandler.Instance.Achievements[13].SendAchievementData();
        }
        if (gameManagerRef._PlayerProfilerHandlerRef.OneOnOneWinCount == 1)
        {
            AchievementHandler.Instance.Achievements[0].SendAchievementData();
        }
        if (gameManagerRef._PlayerProfilerHandlerRef.OneOnOneWinCount == 25)
        {
            AchievementHandler.Instance.Achievements[5].SendAchievementData();
        }
        if (gameManagerRef._PlayerProfilerHandlerRef.OneOnOneWinCount == 50)
        {
            AchievementHandler.Instance.Achievements[6].SendAchievementData();
        }
    }
    /// <summary>
    /// After the delay, clones the chosen coin template under _WinBG, copies the P1 template's
    /// local position and scale, activates it and plays a coin sound for each coin.
    /// </summary>
    IEnumerator InstantiateCoins(float time)
    {
        yield return new WaitForSeconds(time);
        GameObject go = null;
        if (isPlayerWon)
        {
            go = Instantiate(CoinForAnimationP1);
            // Assigning transform.parent keeps the world position, so the local position and scale
            // are set after parenting.
            go.transform.parent = _WinBG.transform;
            go.transform.localPosition = CoinForAnimationP1.transform.localPosition;
            go.transform.localScale = CoinForAnimationP1.transform.localScale;
            go.SetActive(true);

        }
        else
        {
            go = Instantiate(CoinForAnimationP2);
            go.transform.parent = _WinBG.transform;
            go.transform.localPosition = CoinForAnimationP1.transform.localPosition;
            go.transform.localScale = CoinForAnimationP1.transform.localScale;
            go.SetActive(true);
        }
        SoundManager.Instance.PlaySFX("Coins Added", 0.5f);
    }

    /// <summary>
    /// While counting, each frame adds the step to coins and subtracts it from coinsDecrese. When
    /// the count ends, values snap to their final amounts, a win is credited, and the buttons are
    /// revealed. CheckBackButtonStatus runs every frame either way.
    /// </summary>
    void Update()
    {
        if (isStartAnimateText)
        {
            coins += mDecrementFactor;
            coinsDecrese -= mDecrementFactor;
            // Truncates to two decimals for display. For example, 8.3333 becomes 833 and then
            // 8.33.
            float check = (int)(coins * 100) / 100f;
            _P1WinCoins.text = "" + check;
            _P2WinCoins.text = "" + check;
            check = (int)(coinsDecrese * 100) / 100f;
            _WinAmount.text = "" + check;
            // Float accumulation reaches the payout around the 60th frame. The values are then
            // snapped so the display ends exactly on the payout and 0.
            if (coins >= mActualBetAmount)
            {
                isStartAnimateText = false;
                coinsDecrese = 0;
                _WinAmount.text = "" + coinsDecrese;
                coins = mActualBetAmount;
                _P1WinCoins.text = "" + coins;
                _P2WinCoins.text = "" + coins;
                if (isPlayerWon)
                {
                    // The credited amount matches mActualBetAmount: 100 for a zero bet, otherwise
                    // twice the bet. A loss credits nothing here.
                    if (UIHandler.Instance.CurrentBetAmount.Equals(0L))
                    {
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += 100;
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(100);

                    }
                    else
                    {
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins +=
                      (UIHandler.Instance.CurrentBetAmount * 2);

                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings((UIHandler.Instance.CurrentBetAmount * 2));
                    }
                    UpdateCoinText();
                }
                _HomeButton.gameObject.SetActive(true);
                // Rematch comes back unless an earlier rule hid it.
                _PlayAgainButton.gameObject.SetActive(!mIsPlayAgainHidden);
                _NewMatchButton.gameObject.SetActive(true);
                _ShareButton.gameObject.SetActive(true);
                Custom();
            }
        }
        CheckBackButtonStatus();
    }
    #endregion

    #region UI_FUNCTIONS

    /// <summary>
    /// Copies the profile's formatted coin total. Called after coins are credited.
    /// </summary>
    public void UpdateCoinText()
    {
        _CoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
    }

    /// <summary>
    /// Ignores presses while mbAnimating is set and dispatches on the pressed object's name.
    /// AchievementForGameOver runs after the switch unless a case returned early.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        SoundManager.Instance.PlaySFX("ButtonClick", 1f);

        switch (pItem.name)
        {
            // The shop opens on tab 4, and game over is recorded as the source of the sub screen.
            case "AddCoinsBut":
                UIHandler.Instance.SelectedShopTabID = 4;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.GameOver;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "FreeCoinsBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.GameOver;
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "ProfileButton":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.GameOver;
                LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "MessageBut":
                // Messages open only when the count is positive. Otherwise the early return also
                // skips the achievement check.
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                    return;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.GameOver;
                LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "RematchBut":
                // PlayWinCash restarts with no delay once the player can cover the bet. For
                // example, 80 coins against a bet of 100 shows the no-coins popup and hides
                // rematch, while exactly 100 is allowed.
                if (GameManager._instance._GameMode == eGameMode.PlayWinCash)
                {
                    if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins <
                        UIHandler.Instance.CurrentBetAmount)
                    {
                        LoadNewScreen(null, "NoCoinsScreen", UIHandler.Instance.PopUpScreenManager2);
                        _PlayAgainButton.gameObject.SetActive(false);
                        return;
                    }

                    _CanvasGroup.interactable = false;
                    StartCoroutine(RestartMatch(0));
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
                    ExternalInterfaceHandler.Instance.SendRequest
                       (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                        "Challenges_AI " + ChallengeAINumber + "_OnGameOverRematch");

                }
                else if (GameManager._instance._GameMode == eGameMode.Play1On1)
                {
                    // 1-on-1 checks connectivity before coins, showing the internet info popup
                    // when offline.
                    if (!InternetConnectivityHandler.Instance.IsInternetAvailable)
                    {
                        UIHandler.Instance.InternetInfoSource = eInternetInfoSource.GameOver;
                        LoadNewScreen(null, "InternetInfoScreen", UIHandler.Instance.PopUpScreenManager);
                        return;
                    }

                    if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins <
                       UIHandler.Instance.CurrentBetAmount)
                    {
                        LoadNewScreen(null, "NoCoinsScreen", UIHandler.Instance.PopUpScreenManager2);
                        _PlayAgainButton.gameObject.SetActive(false);
                        return;
                    }

                    // Stopping the timer freezes the opponent's availability at its current value.
                    // If it has already expired, player 2's status is reset to None, so an earlier
                    // simulated request no longer satisfies RestartMatchAgain.
                    StopCoroutine("ChangeOpponentStatus");
                    if (!isOpponentAvilable)
                    {
                        mPlayer2RematchStatus = ePlayersRematchStatus.None;
                    }
                    _PlayAgainButton.interactable = false;
                    mPlayer1RematchStatus = ePlayersRematchStatus.Player1AcceptedForRematch;
                    _PlayerPlayAgainText.transform.parent.gameObject.SetActive(true);

                    // If the opponent asked first, RestartMatchAgain runs immediately. Otherwise a
                    // simulated reply arrives after 1 to 3 seconds.
                    if (IsOtherPlayerRequestedForRematch)
                    {
                        Invoke("RestartMatchAgain", 0);
                    }
                    else
                    {
                        StartCoroutine(WaitForOpponentResponceOffline(Random.Range(1f, 3f)));
                    }
                    ExternalInterfaceHandler.Instance.SendRequest
                        (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                         "1 ON 1_RoomID " + OneOn1AiNumber + "_OnGameOverRematch");
                }
                else
                {
                    // Other modes count one-second ticks toward _RematchResponceWaitingTime. The
                    // coroutine is started by name so it can be stopped by name.
                    StartCoroutine("UpdateResponceWaitingTime", 1);
                    _PlayAgainButton.interactable = false;
                    _OpponentPlayAgainText.transform.parent.gameObject.SetActive(true);
                    mPlayer1RematchStatus = ePlayersRematchStatus.Player1AcceptedForRematch;
                }
                break;
            case "NewMatchBut":
                // 1-on-1 requires internet and opens Play1On1Screen; other modes open Challenges.
                // The banner is hidden only if no early return happened.
                if (GameManager._instance._GameMode == eGameMode.Play1On1)
                {
                    if (!InternetConnectivityHandler.Instance.IsInternetAvailable)
                    {
                        UIHandler.Instance.InternetInfoSource = eInternetInfoSource.GameOver;
                        LoadNewScreen(null, "InternetInfoScreen", UIHandler.Instance.PopUpScreenManager);
                        return;
                    }
                    LoadNewScreen(transform.name, "Play1On1Screen", _ScreenManager);
                    ExternalInterfaceHandler.Instance.SendRequest
                        (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                         "1 ON 1_RoomID " + OneOn1AiNumber + "_OnGameOverRematch");
                }
                else
                {
                    LoadNewScreen(transform.name, "Challenges", _ScreenManager);
                    ExternalInterfaceHandler.Instance.SendRequest
                        (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                         "Challenges_AI " + ChallengeAINumber + "_OnGameOverRematch");
                }
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
                break;
            case "SaveSamplesBut":
                break;
            case "ShareBut":
                ExternalInterfaceHandler.Instance.CaptureScreenShot();
                break;
            // Logs an exit event by mode, then loads the main menu through the main screen manager
            // using the explicit name "GameOverScreen".
            case "HomeBtn":
                if (GameManager._instance._GameMode == eGameMode.PlayWinCash)
                {
                    ExternalInterfaceHandler.Instance.SendRequest
                             (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                              "Challenges_AI " + ChallengeAINumber + "_OnGameOverExit");
                }
                else
                {
                    ExternalInterfaceHandler.Instance.SendRequest
                         (eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,
                          "1 ON 1_RoomID " + OneOn1AiNumber + "_OnGameOverExit");
                }
                LoadNewScreen("GameOverScreen", "MainMenu", UIHandler.Instance.MainScreenManager);
                break;
            default:
                break;
        }
        AchievementForGameOver();
    }

    /// <summary>
    /// After the delay the reply is shown. Random.Range(0, 3) returns 0, 1 or 2, so the opponent
    /// accepts one time in three while still available. Because the local player has already
    /// accepted, accepting leads to a restart 2 s later.
    /// </summary>
    IEnumerator WaitForOpponentResponceOffline(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        _OpponentPlayAgainText.transform.parent.gameObject.SetActive(true);
        if (Random.Range(0, 3) == 1 && isOpponentAvilable)
        {
            _OpponentPlayAgainText.GetComponent<Text>().text = "I WANT TO \nPLAY AGAIN";
            mPlayer2RematchStatus = ePlayersRematchStatus.Player2AcceptedForRematch;
            RestartMatchAgain();
        }
        else
        {
            mPlayer2RematchStatus = ePlayersRematchStatus.None;
            _OpponentPlayAgainText.GetComponent<Text>().text = "I Can't \nPlay Now";
        }
    }

    /// <summary>
    /// Each tick waits, then increments the count. Until the other player wants to play, the count
    /// is checked and the next one-second tick is scheduled. For example, with a limit of 10, the
    /// tenth tick reports a decline through RematchStatus(false).
    /// </summary>
    IEnumerator UpdateResponceWaitingTime(float pWaitTime)
    {
        yield return new WaitForSeconds(pWaitTime);
        mWaitingTime++;
        if (!mIsOtherPlayerWantsToPlayAgain)
        {
            if (mWaitingTime.Equals(_RematchResponceWaitingTime))
            {
                RematchStatus(false);
                StopCoroutine("UpdateResponceWaitingTime");
            }
            StartCoroutine("UpdateResponceWaitingTime", 1);
        }
    }

    /// <summary>
    /// true records acceptance and restarts if the local player has also accepted; false records
    /// None and shows the decline text.
    /// </summary>
    public void RematchStatus(bool pIsOpponentPlayerWantsAgain)
    {
        _OpponentPlayAgainText.transform.parent.gameObject.SetActive(true);
        if (pIsOpponentPlayerWantsAgain)
        {
            _OpponentPlayAgainText.GetComponent<Text>().text = "I want To \nPlay Again";
            mPlayer2RematchStatus = ePlayersRematchStatus.Player2AcceptedForRematch;
            RestartMatchAgain();
            Debug.Log("OPPONENT WANT TO PLAY");
        }
        else
        {
            mPlayer2RematchStatus = ePlayersRematchStatus.None;
            _OpponentPlayAgainText.GetComponent<Text>().text = "I Can't \nPlay Now";
            Debug.Log("OPPONENT DOEST WANT TO PLAY");
        }
    }

    /// <summary>
    /// Random.Range(0, 5) returns 0 to 4, so the opponent asks first one time in five.
    /// </summary>
    void CheckOpponentRequestForRematch()
    {
        if (Random.Range(0, 5) == 2)
        {
            _OpponentPlayAgainText.transform.parent.gameObject.SetActive(true);
            IsOtherPlayerRequestedForRematch = true;
            _OpponentPlayAgainText.GetComponent<Text>().text = "I WANT TO \nPLAY AGAIN";
            mPlayer2RematchStatus = ePlayersRematchStatus.Player2AcceptedForRematch;
        }
    }

    /// <summary>
    /// Both players must have accepted. The canvas is then locked and the match restarts after 2
    /// seconds.
    /// </summary>
    void RestartMatchAgain()
    {
        if (mPlayer1RematchStatus == ePlayersRematchStatus.Player1AcceptedForRematch &&
            mPlayer2RematchStatus == ePlayersRematchStatus.Player2AcceptedForRematch)
        {
            _CanvasGroup.interactable = false;
            StartCoroutine(RestartMatch(2));
        }
    }

    /// <summary>
    /// After the wait, the bet is deducted from the player's coins. AI and 1-on-1 modes load the AI
    /// gameplay screen, bump the rematch count and call OnGameRestart. Other modes call
    /// GamePlayInit first, then load the online gameplay screen.
    /// </summary>
    IEnumerator RestartMatch(float pWaitTime)
    {
        yield return new WaitForSeconds(pWaitTime);
        GameManager gmRef = GameManager._instance;

        if (gmRef._GameMode == eGameMode.PlayWinCash || gmRef._GameMode == eGameMode.Play1On1)
        {
            GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins -=
                UIHandler.Instance.CurrentBetAmount;
            LoadNewScreen(transform.name, "AIModeGamePlayScreen", _ScreenManager);
            gmRef._RematchCount++;
            gmRef.OnGameRestart();
        }
        else
        {
            gmRef.GamePlayInit();
            GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins -=
                UIHandler.Instance.CurrentBetAmount;
            LoadNewScreen(transform.name, "OnlineModeGamePlayScreen", _ScreenManager);

        }
        // Ends the rescheduling loop in UpdateResponceWaitingTime.
        mIsOtherPlayerWantsToPlayAgain = true;
    }

    public void DeActivateRematchButton()
    {
        _PlayAgainButton.gameObject.SetActive(false);
    }

    private void BackButtonActions()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWithFriends:
                DeActivateRematchButton();
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignored while a popup is active. Otherwise it returns to the main menu through this screen's
    /// manager.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        if (GameManager._instance._IsPopUpActivated)
            return;
        LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
    }

    /// <summary>
    /// Adds 0.05 every 0.1 s until the fill reaches the profile's progression, then clamps to it.
    /// For example, going from 0.3 toward 0.62 takes seven steps, reaching 0.65 before being
    /// clamped to 0.62. A level-up then opens the level-up screen and updates the level text.
    /// </summary>
    IEnumerator UpdateXPBar(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        _RankFillImg.fillAmount += 0.05f;

        if (_RankFillImg.fillAmount >=
            GameManager._instance._PlayerProfilerHandlerRef.GetCurrentProgression)
        {
            _RankFillImg.fillAmount =
                GameManager._instance._PlayerProfilerHandlerRef.GetCurrentProgression;

            if (mCurrentLevelNo <
                GameManager._instance._PlayerProfilerHandlerRef.PlayerLevelNo)
            {
                UIHandler.Instance.LoadLevelUpScreen();
                _PlayerLevelText.text = "" + GameManager._instance._PlayerProfilerHandlerRef.PlayerLevelNo;
            }
            StopCoroutine("UpdateXPBar");
        }
        else
        {
            StartCoroutine("UpdateXPBar", 0.1f);
        }
    }
    #endregion

    /// <summary>
    /// Unregisters from UIHandler so nothing reaches this screen after it is disabled.
    /// </summary>
    void OnDisable()
    {
        UIHandler.Instance.GameOverUIManagerRef = null;
        StopCoroutine(SetAlpha());
    }

    /// <summary>
    /// Fields shared by the coroutines and Update. coins starts at 0 and only Update changes it.
    /// </summary>
    bool isOpponentAvilable;
    bool isPlayerWon;
    float mDecrementFactor;
    float coins;
    float coinsDecrese;
}
