/*
 * Acts as the central match controller: a singleton that holds the game mode, state and flags and
 * routes events to players, input, beer meters, effects and UI. A throw arms a timer through
 * setControlActivationStatus. Update counts that timer while the game is running, and when it
 * expires without a cup hit it raises the beer meter (Arcade) or clears the hit streak (other
 * modes), then ends a rebuttal or passes control to the next player. The lifecycle methods set
 * _GameState and call each subsystem's reset in a per-mode order. Other components read shared
 * flags such as isGameinBackground and _IsFireModeActived directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ir.alsavia.lib.Unity.Scripts;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set from the constructor, so it points at the most recently constructed GameManager.
    /// </summary>
    public static GameManager _instance = null;

    public eGameType _GameType;
    public eGameMode _GameMode;
    public eWinner _Winner;
    public ePlayerLoginState _PlayerLoginState;

    public PlayersController _PlayersDataRef;
    public InputControl _InputControllerRef;
    public PlayControl _PlayControl;

    public eGameState _GameState;
    public eInputControlState InputControlState;
    public PatternGeneratior _PatternGenerator;
    public EnvironmentSelectionHandler _EnvironmentSelectionRef;
    public BeerMeterController _ArcadeBeerMeterControllerRef;
    public BeerMeterController _MultiPlayerBeerMeterControllerRef;
    public BeerMeterController _OnlineMultiPlayerBeerMeterControllerRef;
    public AIController _AIControllerRef;
    public HandShakingEffect _HandShakeRef;
    public PowerUpsHandler _PowerupsRef;
    public ParticleEffectsHandler _ParticleEffetsRef;
    public BouncyShotActionsHandler _BouncyShotActionHandlerRef;
    public eTurnToMakeThrow _TurnToMakeThrow;
    public PlayerProfilerHandler _PlayerProfilerHandlerRef;
    public ChallengesUIMAnager _ChallengesUIMAnagerRef;
    public Play1on1UIManager Play1on1UIManagerRef;
    public eGameRunningType _GameRunningType;
    public ePopUpState _PopUpState;
    public FireParticlesHandler _FireParticlesRef;
    public RackingInfoHandler _RackingInfoHandlerRef;
    public RebuttalGameController _RebuttalControllerRef;
    public MultiPlayerGamePlayManager _RefMultiPlayerGamePlayManager;
    public LevelUpUIManager _LevelUpManager;
    public InternetInfoPopup _InternetInfoPopup;
    public shopShuffleUIManager _RefshopShuffleUIManager;
    public ShopRebuttalUIManager _RefShopRebuttalUIManager;
    public ShopCoinUiManager _RefShopCoinUiManager;

    public bool _IsBouncyHit;
    public bool _IsBouncyHitPopupActivated;
    public bool _IsFireModeActived;
    public bool _IsOpponentFireModeActived;
    public bool _IsOpponentRespondToHisTurn;
    public bool _IsRebuttalUsed;
    public bool _bIsLeavePopupActived;
    public bool _ISHitCupTrigger;
    public bool isPreviousBounceShot;
    /// <summary>
    /// Read by FlickHandler, which ignores throws while this is set; ActivateControl clears it.
    /// </summary>
    public bool isGameinBackground;
    public int _RematchCount;
    public float _fControlActivateTimer;
    public bool _IsPopUpActivated;
    public bool _IsDisconnectPopUp;
    public bool _ISHandEnabled;
    public GameObject _DataSavePopup;
    public bool _IsAllChallange;
    public GameObject AlphaCamera;
    eQuickPlayGameOverType mQuickPlayGameOverType;

    public eAccuracyData mAccuracyData;
    public GameObject _BorderGlow;

    string msArcadeSessionTime;
    /// <summary>
    /// Seconds counted since the throw timer was armed; reset to 0 whenever the timer ends or the
    /// game resets.
    /// </summary>
    float mfTimedelay;
    /// <summary>
    /// Arms the timer in Update; set by setControlActivationStatus and cleared when the timer ends
    /// or the round ends.
    /// </summary>
    bool mbActivateControl;
    bool isStopTurn;

    bool GlStatus;

    public InputControl GetInputControlRef
    {
        get { return _InputControllerRef; }
    }

    public AIController GetAIControllerRef
    {
        get { return _AIControllerRef; }
    }

    public string ArcadeSessionTime
    {
        get { return msArcadeSessionTime; }
        set { msArcadeSessionTime = value; }
    }

    public eQuickPlayGameOverType QuickPlayGameOverType
    {
        get { return mQuickPlayGameOverType; }
        set { mQuickPlayGameOverType = value; }
    }

    /// <summary>
    /// Assigns the singleton at construction, so it exists before any Awake runs.
    /// </summary>
    GameManager()
    {
        _instance = this;
    }

    void Awake()
    {
        // Sets flick control as the input type and caps the frame rate at 60.
        _PlayControl = PlayControl.eFlickControl;
        Application.targetFrameRate = 60;
    }
    
    public void EnableDataSavingPopup()
    {
        _DataSavePopup.SetActive(true);
    }

    /// <summary>
    /// Arcade waits 1.25 seconds after a throw before ending the turn; every other mode waits 1.55
    /// seconds.
    /// </summary>
    public void SetControlActivationDelay()
    {
        if (_GameMode == eGameMode.Arcade)
        {
            _fControlActivateTimer = 1.25f;
        }
        else
        {
            _fControlActivateTimer = 1.55f;
        }
    }

    void Update()
    {
        // Only a running game with an armed timer counts; pausing (ePause) holds mfTimedelay where
        // it is until the game resumes.
        if (_GameState == eGameState.eRunning && mbActivateControl)
        {
            mfTimedelay += Time.deltaTime;
            // A missed throw: in Arcade with the 1.25 s delay at 60 fps this branch runs on about
            // the 75th frame after arming.
            if (mfTimedelay >= _fControlActivateTimer&& !_ISHitCupTrigger)
            {
                mfTimedelay = 0;
                mbActivateControl = false;

                if (_GameMode == eGameMode.Arcade)
                {
                    // In Arcade the flag is not used by IncreaseBeerMeter; a miss always fills the
                    // single player's meter.
                    IncreaseBeerMeter(true);
                }
                else                    
                {
                    // A miss ends the hit streak: fire indicators are cleared first, then the
                    // streak count is reset to 0.
                    if (_PlayersDataRef.ContinuesHitCount > 0)
                    {
                        switch (_GameMode)
                        {
                            case eGameMode.PlayWinCash:
                            case eGameMode.Play1On1:
                                UIHandler.Instance._MultiPlayerGamePlayRef.DisableFireIndicators();
                                break;

                            case eGameMode.PlayWithFriends:
                                Debug.Log("Online Mode Actions");
                                break;
                        }

                        _PlayersDataRef.ContinuesHitCount = 0;
                    }
                }
                
                // A missed rebuttal throw ends the rebuttal as failed instead of passing control.
                if (_GameRunningType.Equals(eGameRunningType.Rebuttal))
                {
                    SetRebuttalStatus(false);
                }
                else if (_GameState.Equals(eGameState.eRunning) && !isStopTurn)
                {
                    _PlayersDataRef.ChangeControll();
                }
            }
            else if(mfTimedelay >= _fControlActivateTimer)
            {
                // A cup was hit, so the timer is only disarmed: no beer meter change and no change
                // of turn.
                mfTimedelay = 0;
                mbActivateControl = false;
            }
        }
    }    

    /// <summary>
    /// With two players using IDs 0 and 1, 1 - current ID is the other player: current 0 fills
    /// player 1's meter. Online play always fills the opponent's meter, and nothing changes once
    /// the game is over.
    /// </summary>
    public void IncreaseBeerMeter(bool isOpponentMeter)
    {
        if (_GameState != eGameState.eGameOver)
        {
            switch (_GameMode)
            {
                case eGameMode.Arcade:
                    // Tutorial play in Arcade leaves the streak and the meter untouched.
                    if (!_PlayerProfilerHandlerRef.PlayerTutorialStatus)
                    {
                        _PlayersDataRef.ContinuesHitCount = 0;
                        UIHandler.Instance._QuickPlayUIManagerRef.UpdateContinousShots();
                        _ArcadeBeerMeterControllerRef.IncreaseBeerMeter(_PlayersDataRef.GetCurrentPlayerID);
                    }
                    break;

                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                    if (isOpponentMeter)
                    {
                        _MultiPlayerBeerMeterControllerRef.IncreaseBeerMeter(1 - _PlayersDataRef.GetCurrentPlayerID);
                    }
                    else
                    {
                        _MultiPlayerBeerMeterControllerRef.IncreaseBeerMeter(_PlayersDataRef.GetCurrentPlayerID);
                    }
                    break;

                case eGameMode.PlayWithFriends:
                   _OnlineMultiPlayerBeerMeterControllerRef.IncreaseBeerMeter(1- _PlayersDataRef.GetCurrentPlayerID);                    
                    break;
            }
        }
    }

    /// <summary>
    /// Routes the decrease to the meter controller of the current mode; ignored after game over and
    /// in mode None.
    /// </summary>
    public void DecreaseBeerMeter(int pPlayerID, int pAmount)
    {
        if (_GameState != eGameState.eGameOver)
        {
            switch (_GameMode)
            {
                case eGameMode.Arcade:
                    _ArcadeBeerMeterControllerRef.DecreaseBeerMeter(pPlayerID, pAmount);
                    break;

                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                    _MultiPlayerBeerMeterControllerRef.DecreaseBeerMeter(pPlayerID, pAmount);
                    break;

                case eGameMode.PlayWithFriends:
                    _OnlineMultiPlayerBeerMeterControllerRef.DecreaseBeerMeter(pPlayerID, pAmount);
                    break;
            }
        }       
    }

    /// <summary>
    /// Runs directly or through Invoke from OnGameRestart; during the tutorial players are not set
    /// up again, but input still gets its initial settings.
    /// </summary>
    public void GamePlayInit()
    {
            _GameState = eGameState.eRunning;
        if (!_PlayerProfilerHandlerRef.PlayerTutorialStatus)
        {
            if (_GameMode == eGameMode.Arcade)
            {
                // Arcade has one player; every other mode starts with two.
                _PlayersDataRef.InitiatePlayers(1);
            }
            else
            {
                _PlayersDataRef.InitiatePlayers(2);
            }
        }

        _InputControllerRef.IntialSettings();
    }

    public void OnGamePause()
    {
        _GameState = eGameState.ePause;
    }

    public void OnGameResume()
    {
        _GameState = eGameState.eRunning;

        if (_GameMode == eGameMode.Arcade)
        {
            _ParticleEffetsRef.VisibleArcadeBeerParticle(true);
        }
        else
        {
            _ParticleEffetsRef.VisibleMultiPlayerBeerParticle(true);
        }
    }

    public void OnReviveRequest()
    {
        _GameState = eGameState.ePause;
    }

    /// <summary>
    /// Stops input first so no throw lands while the game over screen loads, then marks the game
    /// over last and disarms the throw timer.
    /// </summary>
    public void OnLevelComplete()
    {
        mfTimedelay = 0;
        _InputControllerRef.ScriptStatus(true);
        _InputControllerRef.InitInputState(geInputState.None);
        _IsRebuttalUsed = false;

        switch (_GameMode)
        {
            case eGameMode.Arcade:
                _PatternGenerator.OnPatternsReset();
                UIHandler.Instance.LoadGameOverScreen("QuickPlayGameOver");
                _ParticleEffetsRef.ArcadeBeerParticleCameraStatus(false);
                break;

            case eGameMode.PlayWinCash:
            case eGameMode.Play1On1:
                _IsFireModeActived = false;
                _PatternGenerator.OnPatternsReset();
               _FireParticlesRef.StopAllFireEffects();

                if (UIHandler.Instance.MultiplayerPauseScreenManager != null)
                {
                    UIHandler.Instance.MultiplayerPauseScreenManager.OnCloseScreen();
                }
                UIHandler.Instance.LoadGameOverScreen("GameOverScreen");
                break;

            case eGameMode.PlayWithFriends:
               Debug.Log("Online mode actions");
                break;
        }
     
        _GameState = eGameState.eGameOver;
        mbActivateControl = false;
        _HandShakeRef.ResetProperties();
    }

    /// <summary>
    /// Setting eGameOver keeps Update's timer idle during the 0.5 second gap before GamePlayInit
    /// runs again by name through Invoke.
    /// </summary>
    public void OnGameRestart()
    {
        mfTimedelay = 0;
        _GameState = eGameState.eGameOver;

        if (_GameMode == eGameMode.Arcade)
        {

        }
        else
        {
            // Only non-Arcade modes have an AI opponent to reset.
            _AIControllerRef.OnGameRestart();
        }

        _InputControllerRef.OnGameRestart();
        _PatternGenerator.OnPatternsReset();
        _HandShakeRef.ResetProperties();
        
        Invoke("GamePlayInit", 0.5f);
    }    

    /// <summary>
    /// Starts overtime: running state, overtime player data, fresh patterns, AI and racking info,
    /// then control is passed if the state is still running after those calls.
    /// </summary>
    public void SetOverTimeStatus()
    {
        _GameState = eGameState.eRunning;
        _GameRunningType = eGameRunningType.OverTime;
        _PlayersDataRef.SetOvertimeModeData();
        _PatternGenerator.OnStart();
        _AIControllerRef.OnStart();
        _RackingInfoHandlerRef.ResetRackingInfo();

        switch (_GameMode)
        {
            case eGameMode.PlayWinCash:
            case eGameMode.Play1On1:
                UIHandler.Instance._MultiPlayerGamePlayRef.DisableAllFireIndicators();
                break;

            case eGameMode.PlayWithFriends:
                break;
        }

        if (_GameState == eGameState.eRunning)
        {
            _PlayersDataRef.ChangeControll();
        }
    }

    /// <summary>
    /// Clears the cup-hit flag from the previous throw and arms or disarms the timer; the throw is
    /// counted in both cases unless the tutorial is active.
    /// </summary>
    public void setControlActivationStatus(bool flag)
    {
        _ISHitCupTrigger = false;
        mbActivateControl = flag;

        if (!_PlayerProfilerHandlerRef.PlayerTutorialStatus)
        {
            _PlayersDataRef.UpdateNoofThrows();
        }
    }    

    /// <summary>
    /// Only the two local two-player modes pass control when a rebuttal starts.
    /// </summary>
    public void OnRebuttalGameMode()
    {
        _GameRunningType = eGameRunningType.Rebuttal;
        _GameState = eGameState.eRunning;

        if (_GameMode == eGameMode.PlayWinCash || _GameMode == eGameMode.Play1On1)
        {
            _PlayersDataRef.ChangeControll();
        }
    }

    /// <summary>
    /// eIdle stops Update's timer; only Play1On1 and PlayWinCash show the rebuttal result, other
    /// modes only log.
    /// </summary>
    public void SetRebuttalStatus(bool pStatus)
    {
        _GameState = eGameState.eIdle;

        if (_GameMode == eGameMode.Play1On1 || _GameMode == eGameMode.PlayWinCash)
        {
            RebuttalStatus(pStatus);
        }
        else
        {
            Debug.Log("Online mode actions");
        }
    }

    /// <summary>
    /// Records success or failure on the rebuttal controller before the popup loads, so the popup
    /// can read it.
    /// </summary>
    void RebuttalStatus(bool pStatus)
    {
        if (pStatus)
        {
            _RebuttalControllerRef.RebuttalStatus = eRebuttalStatus.Successful;
        }
        else
        {
            _RebuttalControllerRef.RebuttalStatus = eRebuttalStatus.Failed;
        }

        UIHandler.Instance.LoadPopupScreen("RebuttalStatusPopup");
    }

    /// <summary>
    /// Same result path as a local rebuttal, for the result of the opponent's rebuttal.
    /// </summary>
    public void SetOpponentRebuttalFinalResult(bool pStatus)
    {
        RebuttalStatus(pStatus);
    }

   

    /// <summary>
    /// Clears mode-specific particles and fire state, then resets patterns, input and hand shake,
    /// and returns to mode None in the idle state with the timer disarmed.
    /// </summary>
    public void OnGameReset()
    {
        switch (_GameMode)
        {
            case eGameMode.Arcade:
                UIHandler.Instance._ArcadeBeerParticleCameraRef.ResetBeerParticles();
                _ParticleEffetsRef.ArcadeBeerParticleCameraStatus(false);
                break;

            case eGameMode.PlayWinCash:
                // The fire flag is cleared only when the fire particles reference is set.
                _instance._FireParticlesRef.StopAllFireEffects();

                if (_instance._FireParticlesRef != null)
                {
                    _instance._IsFireModeActived = false;
                }
                break;

            case eGameMode.Play1On1:
                UIHandler.Instance._Player1BeerParticleCameraRef.ResetBeerParticles();
                UIHandler.Instance._Player2BeerParticleCameraRef.ResetBeerParticles();
                _instance._FireParticlesRef.StopAllFireEffects();
                
                if (_instance._FireParticlesRef != null)
                {
                    _instance._IsFireModeActived = false;
                }
             
                _ParticleEffetsRef.Player1BeerParticleCameraStatus(false);
                _ParticleEffetsRef.Player2BeerParticleCameraStatus(false);
                break;
        }

        _PatternGenerator.OnPatternsReset();
      
        _InputControllerRef.OnInputControlReset();
        _HandShakeRef.ResetProperties();

        // Mode None matches no case in the mode switches, so meter and throw handling do nothing
        // until a mode is chosen again.
        _GameMode = eGameMode.None;
        _GameState = eGameState.eIdle;
        mbActivateControl = false;
        mfTimedelay = 0;       
    }

    /// <summary>
    /// Stops this player's input and the multiplayer gameplay UI while the opponent is offline;
    /// OnOpponentNetReconnectActions turns both back on.
    /// </summary>
    public void OnOpponentLostNetConnecitonActions()
    {
        _InputControllerRef.ScriptStatus(false);

        if (UIHandler.Instance._MultiPlayerGamePlayRef)
            UIHandler.Instance._MultiPlayerGamePlayRef.ScriptStatus(false);
    }

    public void OnOpponentNetReconnectActions()
    {
        _InputControllerRef.ScriptStatus(true);

        if (UIHandler.Instance._MultiPlayerGamePlayRef)
            UIHandler.Instance._MultiPlayerGamePlayRef.ScriptStatus(true);
    }

    /// <summary>
    /// Blocks input, removes the ball in play and turns the multiplayer timer on.
    /// </summary>
    public void DeactivateControl()
    {
        InputControlState = eInputControlState.Deactivate;
        _InputControllerRef.DestroyCurrentBall(false);
        UIHandler.Instance._MultiPlayerGamePlayRef.TimerStatus(true);
    }


    /// <summary>
    /// Data index 1 is chosen on the player's turn and 0 otherwise, and control is passed in both
    /// cases; the timer is turned off once before and once after.
    /// </summary>
    public void ActivateControl(bool isPlayerTurn)
    {
        InputControlState = eInputControlState.Activate;
        UIHandler.Instance._MultiPlayerGamePlayRef.TimerStatus(false);

      
        // player status
        _instance.isGameinBackground = false;

        if (isPlayerTurn)
        {
            _PlayersDataRef.GetCurrentPlayerData(1);
            _PlayersDataRef.ChangeControll();
        }
        else
        {
            _PlayersDataRef.GetCurrentPlayerData(0);
            _PlayersDataRef.ChangeControll();
        }
        UIHandler.Instance._MultiPlayerGamePlayRef.TimerStatus(false);
    }
    /// <summary>
    /// Keeps the glow object's visibility and the cached status in step so BorderGlowStatusCheck
    /// can report it.
    /// </summary>
    public void BorderGlowStatus(bool pStatus)
    {
        GlStatus = pStatus;
        _BorderGlow.SetActive(pStatus);
    }

    public bool BorderGlowStatusCheck
    {
        get { return GlStatus; }
    }

    void OnApplicationPause(bool isPause)
    {

    }
}
