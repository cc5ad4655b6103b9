/*
 * Runs the in-match pause and leave-confirmation popup for arcade, challenge and 1-on-1 play.
 * Awake follows the same ad-request rule as the arcade pause screen. Start caches GameManager,
 * registers this popup as UIHandler's MultiplayerPauseScreenManager and reads the game mode into
 * mbIsArcadeMode or mbIsOnlineMultiPlayer. OnEnable and OnDisable keep _IsPopUpActivated matched
 * to whether the popup is active. "YesBut" abandons the match and returns to a menu chosen by
 * mode. "NoBut" and the back button resume through GameResumeActions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseUIManager : GuiItemsManagerExtended
{
    private GameManager gmRef;
    [SerializeField]
    Text _ScoreText;
    bool mbIsArcadeMode;
    public bool mbIsOnlineMultiPlayer;

    int ChallengeAINumber;
    int OneOn1AiNumber;

    GameObject _loadingScreen;
    GameObject BorderGlow;

    void Awake()
    {
        if (GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "2", null);
            ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        }
    }

    // Use this for initialization
    void Start()
    {
        BeginEntry(null);

        gmRef = GameManager._instance;
        UIHandler.Instance.MultiplayerPauseScreenManager = this;

        // Only Arcade and Play1On1 set a flag. Any other mode, such as PlayWinCash, leaves both
        // false, and YesBut then takes the challenge branch.
        if (gmRef._GameMode == eGameMode.Arcade)
        {
            mbIsArcadeMode = true;
        }
        else if (gmRef._GameMode == eGameMode.Play1On1)
        {
            mbIsOnlineMultiPlayer = true;
        }
        // The leave-popup flag is raised in every mode except Arcade. YesBut, GameResumeActions
        // and OnCloseScreen each clear it.
        if (mbIsArcadeMode == false)
        {
            gmRef._bIsLeavePopupActived = true;
        }
        SoundManager.Instance.OnPause();
    }

    void OnDestroy()
    {
        SoundManager.Instance.OnResume();
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating == true)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        switch (pItem.name)
        {

            case "YesBut":
                // Leaving restores a time scale of 1, disables the hand, resets the game and
                // closes this popup before picking where to go. It also increments
                // TotalGamesPlayed, so an abandoned match still counts as played.
                Time.timeScale = 1;
                switch (GameManager._instance._GameMode)
                {
                    case eGameMode.Arcade:
                        break;
                    case eGameMode.PlayWinCash:
                        break;
                    case eGameMode.Play1On1:
                        break;
                    case eGameMode.PlayWithFriends:
                        break;
                }
                GameManager._instance._InputControllerRef.DisableHand();
                SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
                GameManager._instance.OnGameReset();
                GameManager._instance._bIsLeavePopupActived = false;
                GameManager._instance._PlayerProfilerHandlerRef.TotalGamesPlayed++;
                LoadNewScreen(gameObject.name, null, _ScreenManager);

                GameManager._instance._ParticleEffetsRef.DisableCupRemoveParticle();

                // In Arcade the popup opens MainMenu in place of QuickPlayGameplay. The other
                // modes go to an AI-mode screen instead, and the game mode is written back before
                // the next screen uses it.
                if (mbIsArcadeMode == true)
                {
                    LoadNewScreen("QuickPlayGameplay", "MainMenu", UIHandler.Instance.MainScreenManager);
                }
                else if (mbIsOnlineMultiPlayer == false)
                {
                    LoadNewScreen("AIModeGamePlayScreen", "Challenges", UIHandler.Instance.MainScreenManager);
                    GameManager._instance._GameMode = eGameMode.PlayWinCash;
                    ChallengeAINumber = UIHandler.Instance.mSelectedAiID;
                    // With mSelectedAiID 3, the event string is "Challenges_AI 3_OnPauseExit".
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Challenges_AI " + ChallengeAINumber + "_OnPauseExit", null);
                }
                else
                {
                    if (UIHandler.Instance.Play1on1UIManagerRef != null)
                    {
                        OneOn1AiNumber = GameManager._instance.Play1on1UIManagerRef.RoomID;
                    }

                    LoadNewScreen("AIModeGamePlayScreen", "Play1On1Screen", UIHandler.Instance.MainScreenManager);
                    // RoomID comes from the Play1on1UIManager that registered itself on
                    // GameManager, which keeps that reference after the room screen clears
                    // UIHandler's copy. Room 2 gives the event "1 ON 1_RoomID 2_OnPauseExit".
                    OneOn1AiNumber = GameManager._instance.Play1on1UIManagerRef.RoomID;
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "1 ON 1_RoomID " + OneOn1AiNumber + "_OnPauseExit", null);
                    GameManager._instance._GameMode = eGameMode.Play1On1;
                }

                // The border glow is switched off only when GameManager reports it as in use.
                if (GameManager._instance.BorderGlowStatusCheck == true)
                {
                    GameManager._instance._BorderGlow.SetActive(false);
                }

                break;

            case "NoBut":

                GameResumeActions();
                break;

            default:
                break;

        }


    }

    /// <summary>
    /// Resuming sets timeScale to 0.8 rather than 1. It then clears the back-button status and the
    /// leave flag, closes the popup and calls OnGameResume.
    /// </summary>
    void GameResumeActions()
    {
        Time.timeScale = 0.8f;
        UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.None;
        GameManager._instance._bIsLeavePopupActived = false;
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        GameManager._instance.OnGameResume();
    }

    void EnableLoadingScreenWhileRestart()
    {
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
    }
    /// <summary>
    /// Closes the popup and clears the flags, but leaves the time scale alone and does not call
    /// OnGameResume.
    /// </summary>
    public void OnCloseScreen()
    {
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        GameManager._instance._bIsLeavePopupActived = false;
        UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.None;
    }

    public override void OnBackButtonPressed()
    {
        GameResumeActions();
    }

    /// <summary>
    /// Opening and closing the popup set the shared popup flag that other screens check, such as
    /// the back handling on the 1-on-1 room screen.
    /// </summary>
    void OnEnable()
    {
        GameManager._instance._IsPopUpActivated = true;
    }
    void OnDisable()
    {
        GameManager._instance._IsPopUpActivated = false;
    }
}
