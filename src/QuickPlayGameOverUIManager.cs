/*
 * Drives the quick-play game-over screen: Awake starts a canvas fade-in, plays a sound and hides
 * the share and leaderboard objects for custom builds, then Start fills in the score, best score
 * and shot statistics, sends score and analytics requests, and schedules a delayed score post and
 * full-screen ad. InitilizeData reads the shared PlayersController and PlayerProfilerHandler held
 * by GameManager, and writes back the new best score and the lifetime throw totals. Button presses
 * arrive in OnSelectedEvent by GameObject name and restart play, leave to the menu or pre-play
 * popup, share the best score or open the score view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class QuickPlayGameOverUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private Text _Score;
    [SerializeField]
    private Text _BestScore;
    [SerializeField]
    private Text _PerfectShots;
    [SerializeField]
    private Text _BounceShots;
    [SerializeField]
    private Text _ContStreakText;
    [SerializeField]
    private Text _Accuracy;
    [SerializeField]
    private Text _TitleText;
    [SerializeField]
    private Text RewardedCoinText;
    [SerializeField]
    private Button _LeaderboardButton;
    [SerializeField]
    private Button _ShareButton;
    [SerializeField]
    private CanvasGroup _canvasGruoup;

    public GameObject _ShareBtn;
    public GameObject _LeaderboardBtn;
    #region PUBLIC_VARS
    public static QuickPlayGameOverUIManager Instance;
    #endregion

    #region PRIVATE_VARS

    private int _RewardValue;
    private int Remainder;
    #endregion

    #region UNITY_CALLBACKS
    /// <summary>
    /// Taken from Time.realtimeSinceStartup, so the moment the screen woke is recorded even if
    /// Time.timeScale is zero.
    /// </summary>
    public float _GameOverTime;

    public GameObject BestScoreValueHide,BestScoreTextureHide, t1, t2, t3, t4,Restatbtn;



    private void Awake()
    {
        StartCoroutine(SetAlpha());
        SoundManager.Instance.PlaySFX("Slot Machine Mega Win",1.0f);
        GameManager._instance.mAccuracyData = eAccuracyData.GameOver;
        _LeaderboardButton.gameObject.SetActive(false);
        _ShareButton.gameObject.SetActive(true);
        Custom();
        Instance = this;
        _GameOverTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Each pass waits 0.01 s, raises alpha by 0.025 and starts a fresh copy of itself, so a fade
    /// from 0 reaches 1 after about 40 passes; the chain ends on the first pass that finds alpha at
    /// or above 1.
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
    /// Only the two custom build types hide the share and leaderboard objects; free, premium and
    /// any other type keep the scene's settings.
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
                _LeaderboardBtn.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _ShareBtn.SetActive(false);
                _LeaderboardBtn.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reached only through Invoke by name from Start in sports mode, so renaming it stops the call
    /// without any compile error.
    /// </summary>
    public void BrariroPostScoreCalling()
    {
        int score = GameManager._instance._PlayersDataRef.GetTotalScore;
        Debug.Log("BrariroPostScoreCalled");
        Debug.Log("BrariroPostScoreCalled" + score);
        FentaNorHandler.Instance.fentaNorPostScore(score);
    }

    public void EnableButtton()
    {
    }
    public void DisableButton()
    {
        Restatbtn.SetActive(false);
    }

    private void Start()
    {
        if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            // The 0.2 s delay lets the score post happen after the rest of Start has run.
            Invoke("BrariroPostScoreCalling", 0.2f);
        }
        // In this scene mode the best-score value, its texture and the four t objects are hidden,
        // leaving only the current-run figures.
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            BestScoreValueHide.SetActive(false);
            BestScoreTextureHide.SetActive(false);
            t1.SetActive(false);
            t2.SetActive(false);
            t3.SetActive(false);
            t4.SetActive(false);
        }
        Debug.Log("Start Game Over Quick Play");
        PlayersController playersData = GameManager._instance._PlayersDataRef;

        // BeginEntry runs before the statistics are written into the text fields.
        BeginEntry(null);

        // InitilizeData adds the session throws to the lifetime totals, so it must run once per
        // game over or those totals are counted twice.
        InitilizeData();
        // GetInt returns 0 for a missing key, so this writes 0 to make sure the high-score key
        // exists.
        if (PlayerPrefs.GetInt("QuickPlayHighScore") <= 0)
        {
            PlayerPrefs.SetInt("QuickPlayHighScore", 0);
        }
        #region Analytical
        if (GameManager._instance.QuickPlayGameOverType == eQuickPlayGameOverType.Sloshed)
        {
            _TitleText.text = "SLOSHED";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_Sloshed");
           
        }
        else {
            _TitleText.text = "TIME UP";
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_TimeUp");
         
        }
        if (GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, string.Empty);
        }
        // A score of zero is not sent.
        if (playersData.GetTotalScore > 0)
         {
             ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Score, playersData.GetTotalScore.ToString());
         }
        // Only an exact total of 500 sends this achievement; a run ending on 510 does not.
        if (playersData.GetTotalScore == 500)
        {
            AchievementHandler.Instance.Achievements[14].SendAchievementData();
        }
        #endregion
        GameManager._instance._InputControllerRef.DisableHand();
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "QuickplayGameOver");
        // FullScreenAds is called by name after half a second and does nothing in sports mode.
        Invoke("FullScreenAds", 0.5f);
    }

    private void FullScreenAds()
    {
        if (GameSceneHandler.Instance._eGameStates != GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "3");
        }
    }

    private void InitilizeData()
    {
        PlayersController playersData = GameManager._instance._PlayersDataRef;
        int totalHits = playersData.TotalNoOfHits;
        // Clears the arcade beer meter reference so nothing keeps updating it after the run.
        GameManager._instance._ArcadeBeerMeterControllerRef = null;
        int totalThrows = playersData.TotalNoOfThrows;
        int score = playersData.GetTotalScore;
        int streak = GameManager._instance._PlayerProfilerHandlerRef.ContinousStreakSession;
        int BestScore = GameManager._instance._PlayerProfilerHandlerRef.PlayerArcadeBestScore;
		int noOfBounceShots = playersData.NoOfBounceShots;

        _Score.text = score + "";
        // With score 40 and stored best 35, both fields show 40 and the profile best becomes 40;
        // with score 30 the best field stays at 35.
        if (score > BestScore)
        {
            _BestScore.text = score + "";
            GameManager._instance._PlayerProfilerHandlerRef.PlayerArcadeBestScore = score;
        }
        else
        {
            _BestScore.text = BestScore + "";
        }

		// Bounce hits and removed cups are subtracted from all hits; 12 hits with 3 bounce shots
		// and 2 cups removed shows 7 perfect shots.
		_PerfectShots.text = "PERFECT SHOTS : " + (totalHits - (noOfBounceShots+ playersData.NoOfCupsRemoved));
        _BounceShots.text = "BOUNCE SHOTS : " + noOfBounceShots;
        _ContStreakText.text = "CONT. STREAK : " + streak;
        // Lifetime throw and success counts grow by this session's counts before the session
        // accuracy is read.
        GameManager._instance._PlayerProfilerHandlerRef.TotalThrows += GameManager._instance._PlayerProfilerHandlerRef.NoOfThrowInSession;
        GameManager._instance._PlayerProfilerHandlerRef.TotalSuccessThrows += GameManager._instance._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession;
        int Accuracy = GameManager._instance._PlayerProfilerHandlerRef.SessionAccuracy;
        _Accuracy.text = "ACCURACY : " + Accuracy + " %";
        GameManager._instance._InputControllerRef.ResetUserCameraPos();
        GameManager._instance._IsBouncyHit = false;
    }
    #endregion
    #region HANDLER_AND_UTILITY




    /// <summary>
    /// Input is ignored while the screen is animating, and the button is chosen by its GameObject
    /// name, so renaming a button in the scene breaks its case here.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;
        SoundManager.Instance.PlaySFX("ButtonClick");
        switch (pItem.name)
        {
            case "ShareBut":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShareScore, GameManager._instance._PlayerProfilerHandlerRef.PlayerArcadeBestScore.ToString());

                break;

            case "HomeBut":
                BackButtonActions();
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_OnGameoverExit");
                break;

            case "RestartBut":
                // In sports mode a restart goes back to the pre-play popup without calling
                // OnGameRestart.
                if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
                {
                    LoadNewScreen(transform.name, "PrePlayPopup", _ScreenManager);
                    break;
                   
                }
                PlayerProfilerHandler playerProfiler = GameManager._instance._PlayerProfilerHandlerRef;
                if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
                {
                    // Restarting in the FentaNor scene puts the shuffle count back to 5 before the
                    // new run.
                    playerProfiler.PlayerShuffleCount = 5;
                }
                GameManager gameManager = GameManager._instance;
                gameManager._ParticleEffetsRef.ArcadeBeerParticleCameraStatus(true);
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
                // Game state is restarted before the gameplay screen loads, so that screen starts
                // from fresh data.
                gameManager.OnGameRestart();
                LoadNewScreen(gameObject.name, "QuickPlayGameplay", _ScreenManager);
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Quick Play_Quick Play_OnGameoverReplay");
                break;
            case "GameCenterBut":
                // GooglePlus is passed as the callback that receives the reply to the score
                // request.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score, string.Empty, new ExternalInterfaceHandler.ReceivedCallBack(GooglePlus));
                break;
            default:
                break;
        }
    }

    public void GooglePlus(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
    }
    void DisableCurrentScreen()
    {
        LoadNewScreen(gameObject.name, "QuickPlayGameplay", _ScreenManager);
    }

    public override void OnBackButtonPressed()
    {
        // The back key does nothing while a popup is open, so only the top popup reacts to it.
        if (!GameManager._instance._IsPopUpActivated)
        {
            BackButtonActions();
        }
    }

    /// <summary>
    /// Shared by the Home button and the back key: the game is reset first, then the next screen is
    /// picked and banner ads are hidden.
    /// </summary>
    private void BackButtonActions()
    {
        StopCoroutine(SetAlpha());
        GameManager._instance.OnGameReset();
        // Local arcade returns to the main menu; every other mode goes back to the pre-play popup.
        if(JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.LocalArcade)
        LoadNewScreen(gameObject.name, "MainMenu", _ScreenManager);
        else
            LoadNewScreen(gameObject.name, "PrePlayPopup", _ScreenManager);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
    }
    #endregion
}
