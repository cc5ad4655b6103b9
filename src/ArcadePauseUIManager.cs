/*
 * Shows the arcade pause popup, fills in the current and best scores, and freezes play until the
 * player leaves, restarts or resumes. Awake may request a full-screen ad and set the background-ad
 * flag, and OnDestroy clears that flag and resumes sound. Start sets timeScale to 0 and marks a
 * popup as active in GameManager. OnSelectedEvent routes taps by the tapped item's GameObject
 * name. Every exit path closes this popup through LoadNewScreen(gameObject.name, null,
 * _ScreenManager), clears _IsPopUpActivated and sets its own time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ir.alsavia.lib.Unity.Scripts;

public class ArcadePauseUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    Text _Score;
    [SerializeField]
    Text _Best;

    public GameObject BestScoreHide, RestartBut;

    void Awake()
    {
        // The ad request is skipped only in M_Sports_Mode. Otherwise the background-ad flag is set
        // to Activate here, and OnDestroy always sets it back to Deactivate.
        if (GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "2", null);
            ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        }

    }

    // Use this for initialization
    void Start()
    {

        // In FentaNorScene the best-score group and the restart button are hidden before the score
        // labels are filled.
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            BestScoreHide.SetActive(false);
            RestartBut.SetActive(false);
        }

        BeginEntry(null);
        _Score.text = "SCORE  :  " + GameManager._instance._PlayersDataRef.GetTotalScore;
        _Best.text = "BEST    :  " + GameManager._instance._PlayerProfilerHandlerRef.PlayerArcadeBestScore;
        // A time scale of 0 halts time-scaled updates while the popup is open. Home and Restart
        // set it back to 1, and Resume sets it to 0.8.
        Time.timeScale = 0;
        GameManager._instance._IsPopUpActivated = true;

        SoundManager.Instance.OnPause();
    }

    void OnDestroy()
    {
        SoundManager.Instance.OnResume();
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        // Taps that arrive while mbAnimating is set are dropped before the click sound plays.
        if (mbAnimating == true)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        // An unrecognised name reaches default and only the click sound plays.
        switch (pItem.name)
        {

            case "HomeBut":
                // Home resets the game, closes this popup and then opens MainMenu in
                // MQuickplayScene or PrePlayPopup in other modes, replacing QuickPlayGameplay on
                // the main screen manager.
                Time.timeScale = 1;
                GameManager._instance.OnGameReset();
                GameManager._instance._InputControllerRef.DisableHand();
                LoadNewScreen(gameObject.name, null, _ScreenManager);
                if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.MQuickplayScene)
                {
                    LoadNewScreen("QuickPlayGameplay", "MainMenu", UIHandler.Instance.MainScreenManager);
                }
                else
                {
                    LoadNewScreen("QuickPlayGameplay", "PrePlayPopup", UIHandler.Instance.MainScreenManager);
                }
                GameManager._instance._IsPopUpActivated = false;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_OnPauseExit", null);
                break;

            case "RestartBut":
                // In FentaNorScene a restart refills PlayerShuffleCount to 5 and has
                // QuickPlayUIManager refresh its shuffle display before the shared restart steps
                // run.
                if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
                {
                    var PlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
                    Debug.Log("Pause Retry Called ");
                    PlayerProfilerHandlerRef.PlayerShuffleCount = 5;
                    QuickPlayUIManager._intance.UpdateOnReShufflePurchase();
                }
                // Time is restored first. Then the quick-play UI, beer meter and beer particles
                // are reset and the particle camera is re-enabled before OnGameRestart runs and
                // the popup closes.
                Time.timeScale = 1;
                UIHandler.Instance._QuickPlayUIManagerRef.OnRestart();
                GameManager._instance._ArcadeBeerMeterControllerRef.OnRestart();
                UIHandler.Instance._ArcadeBeerParticleCameraRef.ResetBeerParticles();
                GameManager._instance._ParticleEffetsRef.ArcadeBeerParticleCameraStatus(true);
                GameManager._instance.OnGameRestart();
                LoadNewScreen(gameObject.name, null, _ScreenManager);
                GameManager._instance._IsPopUpActivated = false;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_OnPauseReplay", null);
                break;

            case "ResumeBut":

                ResumeActions();

                break;

            default:
                break;

        }


    }
    /// <summary>
    /// The Resume button and the device back button both use this method. It also sets
    /// BackButtonPressedStatus back to None.
    /// </summary>
    void ResumeActions()
    {
        UIHandler.Instance._QuickPlayUIManagerRef.OnResume();
        GameManager._instance.OnGameResume();
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.None;
        GameManager._instance._IsPopUpActivated = false;
        Time.timeScale = 0.8f;
    }

    public override void OnBackButtonPressed()
    {
        ResumeActions();
    }
}
