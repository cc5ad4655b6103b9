/*
 * Runs the match screen's HUD for a local player against an AI or online opponent. It fills in
 * portraits, names, levels, bet and rebuttal text, picks who throws first, and runs a per-turn
 * countdown that, when it runs out, destroys the current ball and hands control to the other side.
 * Start registers the screen with GameManager and UIHandler and calls InitilizeData, which resets
 * state and, offline, invokes StartGame one second later; StartGame opens the first turn through
 * ChangePlayer. Update also handles rebuttal timeouts and, in 1-on-1 mode, loss of internet, which
 * shows a popup and starts a coroutine that leaves the match after 31 seconds unless the
 * connection returns. Other components call the public methods to toggle streak ("fire")
 * indicators, the rearrange-cups button and the pause flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiPlayerGamePlayManager : GuiItemsManagerExtended
{
    /// <summary>
    /// Indicator objects per side. The enable methods light the first ContinuesHitCount entries, so
    /// each array must be at least as long as the largest streak. The disable loops use
    /// _P1FireShotIndicators.Length for both arrays, so the P2 array must be at least as long as
    /// the P1 array.
    /// </summary>
    public Transform[] _P1FireShotIndicators;
    public Transform[] _P2FireShotIndicators;

    public Text RemainingRackingsText;
    public Text OpponentRemainingRackingsText;

    public Button _ResetPatternButton;
    public Image _Player1Timer;
    public Image _Player2Timer;
    public Image _Player1BeerMeter;
    public Image _Player2BeerMeter;
    public Image _Player1Image;
    public Image _Player2Image;
    public GameObject _OptionsButton;
    /// <summary>
    /// Turn length in scaled seconds. Each frame the active timer image is set to elapsed/_Timer,
    /// so with _Timer 10 and 2.5 s elapsed it shows 0.25.
    /// </summary>
    public float _Timer;

    [SerializeField]
    private Text _Player1Name;
    [SerializeField]
    private Text _Player2Name;
    public Text _BetAmmountText;
    public Text _P1RebuttalCount;
    public Text _P2RebuttalCount;
    public RakingInfoSlider[] _RackingSliders;
    [SerializeField]
    private Text _P1levelText;
    [SerializeField]
    private Text _P2levelText;
    public int _fTargetTime;
    [SerializeField]
    private bool isOnlineMultiplayerGamePlayScreen;

    public BeerMeterController _BeerMeterController;
    [SerializeField]
    private Image _ForceProgressBar;
    [SerializeField]
    private GameObject P1BGGlow;
    [SerializeField]
    private GameObject P2BGGlow;
    [SerializeField]
    private GameObject _P1SliderBG;
    [SerializeField]
    private GameObject _P1SliderGreenBorder;
    [SerializeField]
    private GameObject _P2GlowBG;
    [SerializeField]
    private GameObject _P2GreenBG;
    [SerializeField]
    private GameObject FireModeEffect;
    [SerializeField]
    private GameObject P1FireEffect;
    [SerializeField]
    private GameObject P2FireEffect;
    [SerializeField]
    private GameObject _GoAlphaBg;
    [SerializeField]
    private Text FireModeText;
    [SerializeField]
	private GameObject _SliderBar;
    [SerializeField]
	private GameObject _SliderValue;

	/// <summary>
	/// Points at whichever of _Player1Timer or _Player2Timer belongs to the side whose turn it is.
	/// Only ChangePlayer assigns it, so it is null until the first turn starts.
	/// </summary>
	private Image mCurrentTimer;
    private float mfTurnRunningTime = 0;
    public bool mbRunTimer;
    private bool mbStartSessionTimer;
    private float  mfRunningTime;
    private bool mbIsPaused;
    private bool _InternetFailure = false;
    /// <summary>
    /// Holds the local player's remaining shuffles. It is loaded from PlayerShuffleCount in Start
    /// and decremented each time RearrangeCupsButton is used.
    /// </summary>
    private int mNoOfRackingsused = 0;
    /// <summary>
    /// Opponent's shuffle count, set randomly in Start and lowered by UpdateOpponentRackingInfo,
    /// which never lets it drop below zero.
    /// </summary>
    public int mOpponentRackingsCount = 0;
    private int mRackingTimeCupsCount = 0;
    private GameManager _GameManager;
    public float GetP1BeerMeterFillAmount
    {
        get { return _Player1BeerMeter.fillAmount; }
    }
    public float GetP2BeerMeterFillAmount
    {
        get { return _Player2BeerMeter.fillAmount; }
    }

    /// <summary>
    /// Registers with GameManager in Awake rather than Start, so other objects can reach this
    /// screen during their own Start.
    /// </summary>
    private void Awake()
    {
        GameManager._instance._RefMultiPlayerGamePlayManager = this;
    }

    void Start()
    {
        BeginEntry(null);
        SoundManager.Instance.PlayBGMusic(eSoundNames.GamePlay.ToString(), 0.3f);
        P1BGGlow.SetActive(false);
        P2BGGlow.SetActive(false);
        _InternetFailure = false;
        _GameManager = GameManager._instance;
        _GameManager._IsBouncyHit = false;
        _GameManager.InputControlState = eInputControlState.Activate;
        // Marks the profile as in gameplay for 1-on-1 only; OnDisable clears the same flag under
        // the same mode check.
        if (_GameManager._GameMode.Equals(eGameMode.Play1On1))
        {
            _GameManager._PlayerProfilerHandlerRef.IsGameInGameplayState = true;
        }
        _GameManager._RackingInfoHandlerRef.InitilizeSliders(_RackingSliders);
        mNoOfRackingsused = _GameManager._PlayerProfilerHandlerRef.PlayerShuffleCount;
        // Random.Range with int arguments excludes the upper bound, so the opponent gets 0, 1 or 2
        // shuffles.
        mOpponentRackingsCount = UnityEngine.Random.Range(0, 3);
        RemainingRackingsText.text = "x" + mNoOfRackingsused;
        OpponentRemainingRackingsText.text = "x" + mOpponentRackingsCount;
        // Only the offline screen registers itself with UIHandler; the online variant just logs
        // here.
        if (!isOnlineMultiplayerGamePlayScreen)
        {
            UIHandler.Instance._MultiPlayerGamePlayRef = this;
        }
        else
        {
            Debug.Log("Online Multiplayer Actions");
        }
        InitilizeData();
        _GameManager.GetInputControlRef.enabled = true;
        _GoAlphaBg.SetActive(false);
        if (GameManager._instance._GameMode == eGameMode.Play1On1)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "1ON1GamePlay", null);
        }
        else if (GameManager._instance._GameMode == eGameMode.PlayWinCash)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "ChallengesGamePlay", null);
        }
    }


    /// <summary>
    /// Resets timers and Time.timeScale, clears all streak indicators and the beer meter, then
    /// fills the player panel from the profile. The opponent panel is filled only on the offline
    /// screen, which is also the only path that schedules StartGame.
    /// </summary>
    private void InitilizeData()
    {
        ResetAllValues();
        DisableAllFireIndicators();
        PlayersController _PlayersRef = _GameManager._PlayersDataRef;
        PlayerProfilerHandler _PlayerRef = _GameManager._PlayerProfilerHandlerRef;
        _BeerMeterController.OnRestart();
        _Player1Image.sprite = _PlayerRef.PlayerImage;
        _Player1Name.text = _PlayerRef.PlayerName;
        _P1levelText.text = _PlayerRef.PlayerLevelNo + string.Empty;
        
        // A bet of zero shows a fixed "100"; otherwise the doubled stake is shown, e.g. a bet of
        // 50 displays "100".
        if (UIHandler.Instance.CurrentBetAmount.Equals(0L))
        {
            _BetAmmountText.text = "100";

        }
        else
        {
            _BetAmmountText.text = (UIHandler.Instance.CurrentBetAmount * 2) + string.Empty;
        }
        _ResetPatternButton.interactable = true;
        _ResetPatternButton.gameObject.SetActive(false);
        _P1SliderBG.SetActive(false);
        _P1SliderGreenBorder.SetActive(false);
        _P2GlowBG.SetActive(false);
        _P2GreenBG.SetActive(false);
        FireModeEffect.SetActive(false);
        if (!isOnlineMultiplayerGamePlayScreen)
        {
            _Player2Image.sprite = _GameManager._AIControllerRef.GetCurrentAIImage;
            if (_GameManager._GameMode == eGameMode.Play1On1)
            {
                _Player2Name.text = _GameManager._AIControllerRef.GetOnlineOpponentName();
            }
            else
            {
                _Player2Name.text = _GameManager._AIControllerRef.GetCurrentAIName;
            }
            _P1RebuttalCount.text = _PlayerRef.PlayerRebuttalCount + string.Empty;
            _P2RebuttalCount.text = _GameManager.GetAIControllerRef.GetAIRebuttals + string.Empty;
            _P2levelText.text = UIHandler.Instance.OpponentLevelNo + string.Empty;
            // Invoke looks the method up by name, so renaming StartGame silently stops the match
            // from starting.
            Invoke("StartGame", 1f);
        }
        else
        {
            Debug.Log("Online Multiplayer Actions");
        }
        // Turns on both beer particle cameras and resets their particles; OnDisable turns the
        // cameras off again.
        _GameManager._ParticleEffetsRef.Player1BeerParticleCameraStatus(true);
        _GameManager._ParticleEffetsRef.Player2BeerParticleCameraStatus(true);
        UIHandler.Instance._Player1BeerParticleCameraRef.ResetBeerParticles();
        UIHandler.Instance._Player2BeerParticleCameraRef.ResetBeerParticles();
    }

    /// <summary>
    /// Per frame: advance the active turn timer and end the turn on timeout, close a rebuttal when
    /// its timer fills, poll the back button, and in 1-on-1 mode track internet loss and recovery.
    /// </summary>
    void Update()
    {

        // Time.deltaTime is scaled by Time.timeScale, which ResetAllValues sets to 0.8. A _Timer
        // of 10 therefore lasts 12.5 real seconds, and the timer freezes while PlayWinCash pause
        // sets the scale to 0.
        if (mbRunTimer && !mbIsPaused )
        {
            mfTurnRunningTime += Time.deltaTime;
            if (GameManager._instance._TurnToMakeThrow == eTurnToMakeThrow.Player)
            {
                // The player's turn also ends once timeDiffrenceInSeconds reaches 8 or more. That
                // counter is cleared to 0 on timeout so the next turn does not end at once.
                if(mfTurnRunningTime <= _Timer && GameManager._instance._PlayerProfilerHandlerRef.timeDiffrenceInSeconds < 8)
                {
                    mCurrentTimer.fillAmount = mfTurnRunningTime / _Timer;
                }
                else
                {
                    GameManager._instance._PlayerProfilerHandlerRef.timeDiffrenceInSeconds = 0;
                    mbRunTimer = false;
                    // Timing out breaks the current streak, so its indicators are hidden and the
                    // hit count is zeroed before control changes hands.
                    if(_GameManager._PlayersDataRef.ContinuesHitCount > 0)
                    {
                        DisableFireIndicators();
                        _GameManager._PlayersDataRef.ContinuesHitCount = 0;
                    }
                    _GameManager.GetInputControlRef.DestroyCurrentBall(true);
                    _GameManager._PlayersDataRef.ChangeControll();
                }
            }
             else if (GameManager._instance._TurnToMakeThrow == eTurnToMakeThrow.AI)
            {
                // During the AI's turn the time-difference counter is zeroed every frame, so it
                // can only build up across the player's turn.
                GameManager._instance._PlayerProfilerHandlerRef.timeDiffrenceInSeconds = 0;
                 if (mfTurnRunningTime <= _Timer)
                 {
                    mCurrentTimer.fillAmount = mfTurnRunningTime / _Timer;
                 }
                else
                {
                    mbRunTimer = false;
                    if(_GameManager._PlayersDataRef.ContinuesHitCount > 0)
                    {
                        DisableFireIndicators();
                        _GameManager._PlayersDataRef.ContinuesHitCount = 0;
                    }
                    _GameManager.GetInputControlRef.DestroyCurrentBall(true);
                    _GameManager._PlayersDataRef.ChangeControll();
                }
            }
        }
        // In a rebuttal, a timer filled to 0.99 or more ends the rebuttal. The fill stays high
        // afterwards, so mbRunTimer is cleared to make this block run only once.
        if (GameManager._instance._GameRunningType == eGameRunningType.Rebuttal)
        {
            if(mCurrentTimer.fillAmount >= 0.99f)
            {
                if (mbRunTimer)
                {
                    mbRunTimer = false;
                    if (_GameManager._PlayersDataRef.ContinuesHitCount > 0)
                    {
                        DisableFireIndicators();
                        _GameManager._PlayersDataRef.ContinuesHitCount = 0;
                    }
                    _GameManager.GetInputControlRef.DestroyCurrentBall(true);
                    GameManager._instance.SetRebuttalStatus(false);
                    // Passes this screen's own object name as the screen to leave.
                    LoadNewScreen(gameObject.name, null, _ScreenManager);
                }
            }
        }
        // Back-button polling is skipped while a bouncy hit is in progress.
        if(_GameManager._IsBouncyHit == false)
        {
            CheckBackButtonStatus();
        }
        if(_GameManager._GameMode.Equals(eGameMode.Play1On1))
        {
            if(InternetConnectivityHandler.Instance.IsInternetAvailable == false)
            {
                // _InternetFailure latches the outage, so the popup, the camera change and the
                // 31-second coroutine start only once per disconnect. Nothing starts if a
                // disconnect popup is already showing.
                if(_InternetFailure== false && GameManager._instance._IsDisconnectPopUp == false)
                {
                    _InternetFailure = true;
                    _GoAlphaBg.SetActive(true);
                    // Raises the alpha camera's depth to 3 so it draws over the game; recovery
                    // puts it back to 0.
                    GameManager._instance.AlphaCamera.GetComponent<Camera>().depth=3f;
                    LoadNewScreen(null, "InternetInfoPop", UIHandler.Instance.PopUpScreenManager);
                    StartCoroutine("CheckInternetConnection");
                    SoundManager.Instance.mSoundFXPlayer.Volume = 0;
                }
            }
            else
            {

                if (InternetConnectivityHandler.Instance.IsInternetAvailable == true)
                {
                    // Recovery undoes each outage step: it restores the SFX volume, hides the
                    // overlay, lowers the camera, destroys the popup if present and cancels the
                    // pending timeout.
                    if( _InternetFailure == true)
                    {
                            SoundManager.Instance.mSoundFXPlayer.Volume = 1;
                            _InternetFailure = false;
                            _GoAlphaBg.SetActive(false);
                            GameManager._instance.AlphaCamera.GetComponent<Camera>().depth=0;
                            if (GameManager._instance._InternetInfoPopup != null)
                            {
                                GameManager._instance._InternetInfoPopup.DestroyScreen();
                            }
                            // The coroutine was started by name, so it must be stopped by the same
                            // string for the stop to take effect.
                            StopCoroutine("CheckInternetConnection");
                    }
                }
            }

        }
        
    }
    /// <summary>
    /// If the connection is not back within 31 seconds, shows the disconnected screen, swaps the
    /// gameplay screen for the 1-on-1 screen and removes the internet popup.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
       yield return new WaitForSeconds(31f);
       _GoAlphaBg.SetActive(false);
        UIHandler.Instance.LoadPlayerDisconnectdScreen();
        LoadNewScreen("AIModeGamePlayScreen", "Play1On1Screen", UIHandler.Instance.MainScreenManager);
        if (GameManager._instance._InternetInfoPopup != null)
        {
            GameManager._instance._InternetInfoPopup.DestroyScreen();
        }

        StopCoroutine("CheckInternetConnection");
    }
    /// <summary>
    /// The first game flips a coin: 0 gives the player the first turn, and 1 passes control to the
    /// other side and starts the P2 timer. In rematches only an even count opens the player's turn,
    /// e.g. count 2 gives the player the start and count 1 does nothing here.
    /// </summary>
    public void StartGame()
    {
        if (_GameManager._RematchCount.Equals(0))
        {
            if (UnityEngine.Random.Range(0,2).Equals(0))
            {
                ActivatePlayerControl();
            }
            else
            {
                // Control changes before ChangePlayer(1), so the players controller already
                // reflects the opponent when the P2 timer starts.
                _GameManager._PlayersDataRef.ChangeControll();
                LoadNewScreen(null, "PlayerPopupsScreen", UIHandler.Instance.PopUpScreenManager);
                ChangePlayer(1);
            }
        }
        else
        {
            if((_GameManager._RematchCount%2).Equals(0))
            {
                ActivatePlayerControl();
            }
        }
    }
    /// <summary>
    /// Shows the turn popup, enables throw input and starts player 1's timer.
    /// </summary>
    private void ActivatePlayerControl()
    {
        LoadNewScreen(null, "PlayerPopupsScreen", UIHandler.Instance.PopUpScreenManager);
        _GameManager.GetInputControlRef.ActivateControl();
        ChangePlayer(0);
    }

    /// <summary>
    /// Clicks are ignored while the screen is animating. Buttons are matched by GameObject name, so
    /// renaming one in the scene breaks its handler.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
        {
            return;
        }
        SoundManager.Instance.PlaySFX(eSoundNames.ButtonClick.ToString(), 1);
        switch (pItem.name)
        {
            case "PauseButton":
                BackButtonActions();
                break;
            case "OptionButton":
                _OptionsButton.SetActive(false);
                break;
            // Spends one shuffle and saves the new count both on the profile and in PlayerPrefs.
            // Setting IsPlayerUsedShuffle makes ResetPatternsButtonStatus do nothing for as long
            // as the flag stays set.
            case "RearrangeCupsButton":
                UIHandler.Instance.IsPlayerUsedShuffle = true;
                mNoOfRackingsused--;
                GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount = mNoOfRackingsused;
                PlayerPrefs.SetInt("JShufflCount", mNoOfRackingsused);
                _ResetPatternButton.gameObject.SetActive(false);
                _P1SliderBG.SetActive(false);
                _P1SliderGreenBorder.SetActive(false);

                RemainingRackingsText.text = "x" + mNoOfRackingsused;
                GameManager._instance._PatternGenerator.PatternsRearrange(0);
                break;
            default:
                break;
        }
    }

    public void EnableOptionButton()
    {
        _OptionsButton.SetActive(true);
    }
    /// <summary>
    /// ID 0 is the local player and any other value is the opponent. Either way the elapsed time
    /// restarts at 0, mCurrentTimer switches to that side's image and the other side's image is
    /// emptied. The opponent branch also hides the rearrange button and its slider highlight.
    /// </summary>
    public void ChangePlayer(int pPlayerId)
    {
        if (pPlayerId.Equals(0))
        {
            if (P1BGGlow != null)
            {
                P1BGGlow.SetActive(true);
            }
            // Only P1BGGlow is null-checked; P2BGGlow is used as is.
            P2BGGlow.SetActive(false);
            SetForceProgressBarValue(0);
            mfTurnRunningTime = 0;
            mCurrentTimer = _Player1Timer;
            _Player2Timer.fillAmount = 0;
            mbRunTimer = true;
            mbStartSessionTimer = true;
        }
        else
        {
            P1BGGlow.SetActive(false);
            P2BGGlow.SetActive(true);
            SetForceProgressBarValue(0);
            _ResetPatternButton.gameObject.SetActive(false);
            _P1SliderBG.SetActive(false);
            _P1SliderGreenBorder.SetActive(false);
            mfTurnRunningTime = 0;
            mCurrentTimer = _Player2Timer;
            _Player1Timer.fillAmount = 0;
            mbRunTimer = true;
            mbStartSessionTimer = true;
        } 
    }
    public void StopTimer()
    {
        mbRunTimer = false;
    }
    public void StartTimer()
    {
        mbRunTimer = true;
    }

    public void StartSessionTime()
    {
        mbStartSessionTimer = true;
    }
    /// <summary>
    /// Stops the turn timer as well as clearing the session flag.
    /// </summary>
    public void StopSessionTime()
    {
        mbStartSessionTimer = false;
        mbRunTimer = false;
    }
    /// <summary>
    /// Uses the string form of StartCoroutine so the 1-second delay can be passed as an argument.
    /// </summary>
    public void OnAIRestart()
    {
        StartCoroutine("OnRestart", 1f);
    }
     /// <summary>
     /// After the delay, gives the player the turn again, resets the beer meter and clears the
     /// pause flag.
     /// </summary>
     IEnumerator OnRestart(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        LoadNewScreen(null, "PlayerPopupsScreen", UIHandler.Instance.PopUpScreenManager);
        ChangePlayer(0);
        _BeerMeterController.OnRestart();
        mbIsPaused = false;
    }
    public void OnAIResume()
    {
        mbIsPaused = false;
        mbRunTimer = true;
    }
    /// <summary>
    /// Acts only while the hand is enabled and no popup is open. PlayWinCash also sets
    /// Time.timeScale to 0, which freezes the turn timer; 1-on-1 opens the pause popup without
    /// stopping time.
    /// </summary>
    void BackButtonActions()
    {
        if(GameManager._instance._ISHandEnabled && GameManager._instance._IsPopUpActivated == false)
        {
            if (_GameManager._GameMode == eGameMode.Play1On1)
            {
                UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.PopupScreenActived;
                LoadNewScreen(null, "PauseScreen", UIHandler.Instance.PopUpScreenManager);
            }
            else if (_GameManager._GameMode == eGameMode.PlayWinCash)
            {
                Time.timeScale = 0f;
                UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.PopupScreenActived;
                LoadNewScreen(null, "PauseScreen", UIHandler.Instance.PopUpScreenManager);
            }
        }
    }
    /// <summary>
    /// Does nothing once a shuffle has been used or when none remain, e.g. with 0 remaining the
    /// button never appears. The cup count is stored only when the button is being shown.
    /// </summary>
    public void ResetPatternsButtonStatus(bool pStatus,int pCupsCount)
    {
        if (UIHandler.Instance.IsPlayerUsedShuffle)
        {
            return;
        }
        if (mNoOfRackingsused <= 0)
        {
            return;
        }
        if (pStatus)
        {
            mRackingTimeCupsCount = pCupsCount;
        }
        _ResetPatternButton.gameObject.SetActive(pStatus);

        _P1SliderBG.SetActive(pStatus);
        _P1SliderGreenBorder.SetActive(pStatus);
        
    }
    public void DisableResetPatternsButton()
    {
        _ResetPatternButton.gameObject.SetActive(false);
        _P1SliderBG.SetActive(false);
        _P1SliderGreenBorder.SetActive(false);
    }
    public void OpponentShuffleStatus(bool pStatus)
    {
        _P2GreenBG.SetActive(pStatus);
    }
    /// <summary>
    /// Lights indicators 0 to ContinuesHitCount-1 for the side with control, e.g. a count of 2
    /// lights the first two.
    /// </summary>
    public void EnableFireIndicators()
    {
        if (_GameManager._PlayersDataRef.GetCurrentPlayerID.Equals(0))
        {
            for (int i=0;i< _GameManager._PlayersDataRef.ContinuesHitCount; i++)
            {
                _P1FireShotIndicators[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _GameManager._PlayersDataRef.ContinuesHitCount; i++)
            {
                _P2FireShotIndicators[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides every indicator of the side with control and zeros that side's stored streak.
    /// </summary>
    public void DisableFireIndicators()
    {
        if (_GameManager._PlayersDataRef.GetCurrentPlayerID.Equals(0))
        {
            for (int i = 0; i < _P1FireShotIndicators.Length; i++)
            {
                _P1FireShotIndicators[i].gameObject.SetActive(false);
            }
            _GameManager._PlayersDataRef._Players[0]._ContinuesHitCount = 0;
        }
        else
        {

            for (int i = 0; i < _P1FireShotIndicators.Length; i++)
            {
                _P2FireShotIndicators[i].gameObject.SetActive(false);
            }
            _GameManager._PlayersDataRef._Players[1]._ContinuesHitCount = 0;
        }
    }
    /// <summary>
    /// Clears both sides at once. It relies on both arrays being as long as _P1FireShotIndicators.
    /// </summary>
    public void DisableAllFireIndicators()
    {
        for (int i = 0; i < _P1FireShotIndicators.Length; i++)
        {
            _P1FireShotIndicators[i].gameObject.SetActive(false);
            _P2FireShotIndicators[i].gameObject.SetActive(false);
        }
        _GameManager._PlayersDataRef.ContinuesHitCount = 0;
    }

    /// <summary>
    /// The online variant reads separate per-side streak counts instead of the controller's
    /// current-player count.
    /// </summary>
    public void EnableOnlineOpponentFireIndicators(bool isLocalPlayer)
    {
        if (isLocalPlayer)
        {
            for (int i = 0; i < _GameManager._PlayersDataRef.P1ContinuesHiCount; i++)
            {
                _P1FireShotIndicators[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _GameManager._PlayersDataRef.P2ContinuesHiCount; i++)
            {
                _P2FireShotIndicators[i].gameObject.SetActive(true);
            }
            CheckOpponentFireModeStatus();
        }
    }
    /// <summary>
    /// A third consecutive opponent hit sets the fire-mode flag at once and turns on the fire
    /// particles 0.75 s later. The flag is what lets the disable path turn the particles off.
    /// </summary>
    void CheckOpponentFireModeStatus()
    {
        if (isOnlineMultiplayerGamePlayScreen)
        {
            if (_GameManager._PlayersDataRef.P2ContinuesHiCount.Equals(3))
            {
                Invoke("ActivateFireModePlayerControl", 0.75f);
                _GameManager._IsOpponentFireModeActived = true;
            }
        }
    }
    void ActivateFireModePlayerControl()
    {
        _GameManager._FireParticlesRef.SetPlayer2FireParticleStatus(true);
    }
    public void DisableOnlineOpponentFireIndicators(bool isLocalPlayer)
    {
        if (isLocalPlayer)
        {
            for (int i = 0; i < _P1FireShotIndicators.Length; i++)
            {
                _P1FireShotIndicators[i].gameObject.SetActive(false);
            }
            _GameManager._PlayersDataRef.P1ContinuesHiCount = 0;
        }
        else
        {
            for (int i = 0; i < _P2FireShotIndicators.Length; i++)
            {
                _P2FireShotIndicators[i].gameObject.SetActive(false);
            }
            _GameManager._PlayersDataRef.P2ContinuesHiCount = 0;
            if (_GameManager._IsOpponentFireModeActived)
            {
                _GameManager._FireParticlesRef.SetPlayer2FireParticleStatus(false);
                _GameManager._IsOpponentFireModeActived = false;
            }
        }
    }
    /// <summary>
    /// Sets Time.timeScale to 0.8 for the match; OnDisable restores it to 1.
    /// </summary>
    private void ResetAllValues()
    {
        _Player1Timer.fillAmount = 0;
        _Player2Timer.fillAmount = 0;
        mfTurnRunningTime = 0;
        Time.timeScale = 0.8f;
        mbRunTimer = false;
        mbIsPaused = false;
    }
    public void UpdateRebuttalsCount()
    {
        _P1RebuttalCount.text =  _GameManager._PlayerProfilerHandlerRef.PlayerRebuttalCount + string.Empty;
        _P2RebuttalCount.text =  _GameManager.GetAIControllerRef.GetAIRebuttals + string.Empty;
    }
    /// <summary>
    /// Clamps at zero, so extra calls leave the count at 0 and only re-hide the opponent's shuffle
    /// highlight.
    /// </summary>
    public void UpdateOpponentRackingInfo()
    {
        mOpponentRackingsCount--;
        if(mOpponentRackingsCount < 0)
        {
            mOpponentRackingsCount = 0;
        }
        OpponentRemainingRackingsText.text = "x" + mOpponentRackingsCount;
        OpponentShuffleStatus(false); 
    }
    /// <summary>
    /// Scales input by 1.875, e.g. 0.4 gives 0.75. Image.fillAmount is clamped to 0–1, so any input
    /// of about 0.533 or more shows a full bar.
    /// </summary>
    public void SetForceProgressBarValue(float pValue)
    {
        _ForceProgressBar.fillAmount = pValue*1.875f;
    }
    void OnEnable()
    {
         ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
    }
    /// <summary>
    /// Undoes match-wide state when the screen goes away: gameplay flag, winner, running type, time
    /// scale, indicators, the shuffle button and the particle cameras. Background ads are
    /// re-enabled outside the M_Sports_Mode state.
    /// </summary>
    void OnDisable()
    {
        if(_GameManager._GameMode.Equals(eGameMode.Play1On1))
        {
            _GameManager._PlayerProfilerHandlerRef.IsGameInGameplayState = false;
        }
        _GameManager._Winner = eWinner.None;
        _GameManager._GameRunningType = eGameRunningType.Normal;
        Time.timeScale = 1f;
        DisableAllFireIndicators();
        ResetPatternsButtonStatus(false,0);
        _GameManager._ParticleEffetsRef.Player1BeerParticleCameraStatus(false);
        _GameManager._ParticleEffetsRef.Player2BeerParticleCameraStatus(false);
        if(GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        }
        
    }
    public override void OnBackButtonPressed()
    {
        BackButtonActions();
    }

    public void ScriptStatus(bool pStatus)
    { 
    }
    /// <summary>
    /// Shows or hides the fire effect, the border glow and the local player's fire-mode caption
    /// together.
    /// </summary>
    public void FireEffectStatus(bool pStatus)
    {
        FireModeEffect.SetActive(pStatus);
        GameManager._instance.BorderGlowStatus(pStatus);
        if (pStatus)
        {
            FireModeText.text = "YOU ARE ON FIRE MODE";
        }
        else
        {
            FireModeText.text = string.Empty;
        }
    }
    private void OnApplicatioPause(bool pStatus)
    {
        if (pStatus)
        {
            mbIsPaused = false;
        }
    }
    /// <summary>
    /// Passing true freezes the turn timer without clearing mbRunTimer, so passing false resumes
    /// from the same elapsed time.
    /// </summary>
    public void TimerStatus(bool pStatus)
    {
        mbIsPaused = pStatus;
    }
    public void EnableOpponentFireModeText(bool pStatus)
    {
        if (pStatus)
        {
            FireModeText.text = "OPPONENT IS ON FIRE MODE";
        }
        else
        {
            FireModeText.text = string.Empty;
        }
    }

}
