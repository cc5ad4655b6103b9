/*
 * Drives the main menu screen. On Start it seeds or restores the shuffle count from PlayerPrefs,
 * registers itself with UIHandler, fills the profile widgets and applies per-build button
 * visibility. Button taps arrive through OnSelectedEvent, which either redirects to the tutorial
 * popup or sets GameManager mode fields and asks the inherited LoadNewScreen to swap screens
 * through UIHandler's screen managers. Ad removal goes through ExternalInterfaceHandler with
 * UpdateReceivedStatus as the callback, and the result is kept in PlayerPrefs. A glow cycle starts
 * one second after Start and advances each time EffectCompleted has run twice, while Update and
 * OnBackButtonPressed turn the back key into an application-quit request.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager :GuiItemsManagerExtended {

	/// <summary>
	/// Assigned in Start, not Awake, so it stays unset until this component's first Start has run.
	/// </summary>
	public static MainMenuUIManager instance;
	[SerializeField]
	Image _PlayerImage;
	[SerializeField]
	Text _PlayerNameText,_CoinsText;
	[SerializeField]
	Image _RankFillImg;
	
	[SerializeField]
	Text _LevelNoText,_MessagesText;
	[SerializeField]
	Text _ArcadeBestText;
	[SerializeField]
	Image _MessagesBG;
	[SerializeField]
	Color _DisableColor;
	/// <summary>
	/// Parallel to MiddleGlow: StartEffect indexes both with the same currentEffectId, so
	/// MiddleGlow needs at least as many entries as TopGlow.
	/// </summary>
	[SerializeField]
	GameObject[] TopGlow;
	[SerializeField]
	GameObject[] MiddleGlow;
	[SerializeField]
	GameObject _RemoveAdsBtn ,_NoInternetBut,OneOn1Button;
	[SerializeField]
	GameObject _QuickPlayButHand, _Play1On1ButHand;
	
	[SerializeField]
	Button QuickPlayBut,Play1On1But,mLeaderBoardBut,mAchievementBut;
	
	[SerializeField]
	Button[] MenuButtons;
	
	/// <summary>
	/// Index of the next glow StartEffect handles; after each step it is one past the last one
	/// handled, which StopButtonFlashEffect relies on.
	/// </summary>
	private int currentEffectId = 0;
	/// <summary>
	/// Counts EffectCompleted calls since the last StartEffect; the second one triggers the next
	/// step.
	/// </summary>
	private int completeEffectsCount = 0;
   
    /// <summary>
    /// Outline highlights that TutorialStatus switches on to point the player at the mode a
    /// tutorial flag is waiting for.
    /// </summary>
    [SerializeField]
    private Outline QuickPlay, Challenges, Play1On1;
   
    [SerializeField]
    AnimationWithCurves_UI mDailyBonusAnim;

	public GameObject _GoRemoveads,_GoShowScore,_GoAchievement,_GoGetpowerups,_GoGetchip,_SettingBtn,_BackToQuit;
	public float JtotalCoins;
		
	void Awake()
	{
		// Clears the tutorial flag before Start runs, so TutorialStatus and the button gate in
		// OnSelectedEvent stay off unless TutorialBut sets it again; OnEnable repeats this each
		// time the menu is re-enabled.
		GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = false;
		
	}

	// Use this for initialization
	void Start () {

        instance = this;

        PlayerProfilerHandler pPlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
        
		//Load the shuffel count 
		if (PlayerPrefs.GetInt("FirstTimeLaunch") == 0)
		{
            pPlayerProfilerHandlerRef.PlayerShuffleCount = 5;

            PlayerPrefs.SetInt("JShufflCount", pPlayerProfilerHandlerRef.PlayerShuffleCount);
            PlayerPrefs.SetInt("FirstTimeLaunch", 1);
            Debug.Log("First time launch");
		}
        else if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
		{
            pPlayerProfilerHandlerRef.PlayerShuffleCount = PlayerPrefs.GetInt("JShufflCount");
		}
		// Starts the inherited entry animation; EntryCompleted runs once it finishes and decides
		// whether the daily bonus animation plays.
		BeginEntry(EntryCompleted);
		
		// Play the Background music.
        SoundManager.Instance.PlayBGMusic("MainMenu", 1);

        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            mLeaderBoardBut.gameObject.SetActive(true);
            mAchievementBut.gameObject.SetActive(true);
        }
        else
        {
            mLeaderBoardBut.gameObject.SetActive(true);
            mAchievementBut.gameObject.SetActive(true);
        }
		
		// Records this screen on the shared stack and as the popup source, so popups opened from
		// here know which screen they came from.
		UIHandler.Instance.ActivedScreenNames.Push(this.transform.name);
		UIHandler.Instance.PopupsSourceScreen = this.transform.name;
		InitilizeData();
		
		// Greys out the message button when there are no messages; the MessageBut case also
		// ignores taps in that state.
		if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
		{
			DisableMessages();
		}
		
		_MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + "";
		UpdateRemoveAddsStatus();
		
		// First glow step one second after start; later steps come from EffectCompleted.
		Invoke("StartEffect", 1);
		TutorialStatus(true);
		// Makes this menu reachable through UIHandler; OnDisable clears it again.
		UIHandler.Instance.MainMenuRef = this;
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty, null);
        
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "Home", null);

        Custom();
        Invoke("Delay", 0.5f);
	}

    public void OfflineCliked()
    {
        LoadNewScreen(this.transform.name, "MainMenu", _ScreenManager);
    }

	public void MainMenuClicked()
	{
        LoadNewScreen(this.transform.name, "MainMenu2", _ScreenManager);
	}

    void Delay()
    {
        Debug.Log("Delay Method Is Executed");
    }

    void OnEnable()
    {
        GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = false;
    }

    void Custom()
	{
		// Build type decides which menu buttons exist. Free only hides the quit button, and
		// Premium also hides remove-ads. Both Custom types hide remove-ads, power-ups and chips,
		// show score and achievements, and stop the settings image from receiving raycasts so taps
		// on it do not register. Only CustomWithQuit shows the quit button, and unlisted build
		// types leave the scene setup unchanged.
		switch(ExternalInterfaceHandler.Instance.BuildType)
		{
				case eEXTERNAL_Build_Type.Free:
						_BackToQuit.SetActive(false);

				break;

				case eEXTERNAL_Build_Type.Premium:
						_GoRemoveads.SetActive(false);
						_BackToQuit.SetActive(false);

				break;

				case eEXTERNAL_Build_Type.Custom:
				{
						_GoRemoveads.SetActive(false);
						_GoShowScore.SetActive(true);
						_GoAchievement.SetActive(true);
						_GoGetpowerups.SetActive(false);
						_GoGetchip.SetActive(false);
						_SettingBtn.GetComponent<Image>().raycastTarget = false;
						_BackToQuit.SetActive(false);
				}
				break;


				case eEXTERNAL_Build_Type.CustomWithQuit:
				{
						_GoRemoveads.SetActive(false);
						_GoShowScore.SetActive(true);
						_GoAchievement.SetActive(true);
						_GoGetpowerups.SetActive(false);
						_GoGetchip.SetActive(false);
						_SettingBtn.GetComponent<Image>().raycastTarget = false;
						_BackToQuit.SetActive(true);
				}
				break;
		}
	}
	
	// Called when the fly in effect completed.
	void EntryCompleted(){
        // The bonus animation runs only when CheckBonusAvailability finds a day has passed, judged
        // at the moment the entry animation finishes.
        mDailyBonusAnim.enabled = CheckBonusAvailability();
	}
	
	// Intilize the Data.
	void InitilizeData(){
        // Copies the profile into the header widgets. The arcade best shows as BEST, a line break,
        // then the score, so 1200 appears under the word BEST.
        PlayerProfilerHandler pPlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
		_PlayerImage.sprite=pPlayerProfilerHandlerRef.PlayerImage;
		_PlayerNameText.text=pPlayerProfilerHandlerRef.PlayerName ;
        _CoinsText.text = pPlayerProfilerHandlerRef.PlayerTotalCoinsInText;
		_RankFillImg.fillAmount=pPlayerProfilerHandlerRef.GetCurrentProgression;
		_LevelNoText.text=pPlayerProfilerHandlerRef.PlayerLevelNo+"";
		_ArcadeBestText.text="BEST\n"+pPlayerProfilerHandlerRef.PlayerArcadeBestScore+"";
		// Tears down any gameplay environment still loaded whenever the menu data is filled in.
		GameManager._instance._EnvironmentSelectionRef.DestroyEnvironment();
	}
	
	// Disable the messages button when mesages not available.
	void DisableMessages()
	{
		_MessagesBG.color=_DisableColor;
		_MessagesText.color=_DisableColor;
	}
	
	public void TutorialStatus(bool pStatus)
	{
		// Only the first set flag in the order tutorial, online mode, challenges is honoured. The
		// branches show or hide their outline according to pStatus. Every navigation case passes
		// false to hide the hint before leaving.
		if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
		{
            QuickPlay.enabled = pStatus;
		}
		else if (GameManager._instance._PlayerProfilerHandlerRef.PlayerOnlineModeTutorialStatus)
		{
            // Marks that the player has been pointed at 1-on-1; TutorialBut resets it to false.
            if (!UIHandler.Instance.isUserEnterrePlay1On1)
            {
                UIHandler.Instance.isUserEnterrePlay1On1 = true;
            }
		
		
            Play1On1.enabled = pStatus;
		}
        else if (GameManager._instance._PlayerProfilerHandlerRef.PlayerChallengesTutorialStatus)
		{
            Challenges.enabled = pStatus;

		}
		
		
	}
	
	public void EnableAllButtons()
	{
        // Unlike ActivateAllButtons, this also re-enables the 1-on-1 button and its outline.
        Play1On1But.interactable = true;
		QuickPlayBut.interactable=true;
		
		foreach (Button pButton in MenuButtons)
		{
			pButton.interactable=true;
		}
		
		Play1On1.enabled = true;
	}
	
	// Called when the Button Selceted.
	public override void OnSelectedEvent(GUIItem pItem)
	{
		// Taps during the inherited animation are ignored, so no second screen change can start
		// mid-transition.
		if (mbAnimating)
		{
			return;
		}
		
		StopButtonFlashEffect();
		SoundManager.Instance.PlaySFX("ButtonClick", 1);
		
		// While the tutorial flag is set in NormalScene, every button except QuickPlayBut and
		// ReturnToMenu opens the tutorial info popup instead of its own action, steering the
		// player to quick play.
		if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus &&
			pItem.name != "QuickPlayBut" && pItem.name != "ReturnToMenu" && JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
		{
			LoadNewScreen(null, "TutorialInfoPopup", UIHandler.Instance.PopUpScreenManager2);
		}
		else
		{
			// Buttons are matched by GameObject name, so a renamed button matches no case and does
			// nothing.
			switch(pItem.name)
			{
				case "AddCoinsBut":
				{
					TutorialStatus(false);
					// Shop tab 4 is preselected for this button; ShopBut leaves the previously
					// selected tab as it is.
					UIHandler.Instance.SelectedShopTabID = 4;
					// Lets the opened sub-screen know it was reached from the main menu.
					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
					break;
				}
				case "FreeCoinsBut":
				{
					TutorialStatus(false);
					
					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
					break;
				}
				case "MessageBut":
				{
					TutorialStatus(false);
					// Enable this back if the message count is greater than zero.
					if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
	    		    {
						return;
					}
					
					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
					break;
				}
				case "ProfileButton":
				{
					TutorialStatus(false);
					
					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
					break;
				}
				case "QuickPlayBut":
				{
					TutorialStatus(false);
					
					GameManager._instance._GameType = eGameType.SinglePlayer;
					GameManager._instance._GameMode = eGameMode.Arcade;
					// Same steps as QuickPlayBtn: arcade single-player with power-ups cleared,
					// then a tutorial run goes straight to Loading while a normal run shows
					// PrePlayPopup first.
					GameManager._instance._PowerupsRef.DestroyAllPowerUps();

                    if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
					{
                        Debug.Log("QuickPlayBut");
						LoadNewScreen(this.transform.name, "Loading", _ScreenManager);
					}
					else
					{
                        Debug.Log("QuickPlayBut....");
						LoadNewScreen(this.transform.name, "PrePlayPopup", _ScreenManager);
					}
					
					break;
				}
				case "PlayWinCashBut":
				{
					PlayWinCashBut();
					break;
				}
				case "Play1On1But":
				{
					// With internet, LoadOfflineMode opens the 1-on-1 screen. Without it, the
					// internet info popup is told it came from the main menu and the buttons are
					// made interactable again.
					if(InternetConnectivityHandler.Instance.IsInternetAvailable)
					{
						TutorialStatus(false);
						LoadOfflineMode();
					}
					else
					{
						UIHandler.Instance.InternetInfoSource = eInternetInfoSource.Mainmenu;
                        LoadNewScreen(null, "InternetInfoScreen", UIHandler.Instance.PopUpScreenManager);
						ActivateAllButtons();
					}
					break;
				}
				
				case "PlayWithFriendsBut":
				{
                    LoadNewScreen(null, "ComingSoonScreen", UIHandler.Instance.PopUpScreenManager2);
					break;
				}
				case "SettingsBut":
				{
					TutorialStatus(false);
					
					UIHandler.Instance.SettingScreenSource = eSettingScreenSource.MainMenu;
					LoadNewScreen(transform.name, "SettingsScreen", _ScreenManager);
					break;
				}
				case "ShopBut":
				{
					TutorialStatus(false);
					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
					break;
				}
				case "GameCenterBut":
				{
					ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score, string.Empty, GooglePlus);
					break;
				}
				case "AchievementBut":
				{
					ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, string.Empty,GooglePlus);
					break;
				}
				case "RemoveAddsBut":
				{
                    // Product id 1 is the one UpdateReceivedStatus matches to store the
                    // ads-removed flag.
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", UpdateReceivedStatus);
					break;
				}
				
				case "TutorialBut":
				{
					// Sets the tutorial flags without refreshing the outlines; they take effect on
					// the next TutorialStatus call, and the tutorial gate above redirects later
					// taps.
					UIHandler.Instance.isUserEnterrePlay1On1 = false;
					
					GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = true;
					GameManager._instance._PlayerProfilerHandlerRef.PlayerOnlineModeTutorialStatus = true;
					GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffelPressStatus = true;

					break;
				}
				case "DailyBonus":
				{
					TutorialStatus(false);
					LoadNewScreen(transform.name, "DailyRewardsWin", _ScreenManager);
					break;
				}
				case "ReturnToMenu":
				{
					Debug.Log("GoingHome");
					PlayerProfilerHandler.Instance.SavePlayerInfo();
					Application.LoadLevel("MainMenuScene");
					break;
				}
				
				
			}
		}
	}

	// Loads the quickPlayGame
	public void QuickPlayBtn()
	{
		// Public entry for a UI event that repeats the QuickPlayBut case in OnSelectedEvent, so
		// the two must change together.
		TutorialStatus(false);
		
		GameManager._instance._GameType = eGameType.SinglePlayer;
		GameManager._instance._GameMode = eGameMode.Arcade;
		GameManager._instance._PowerupsRef.DestroyAllPowerUps();

        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
		{
            Debug.Log("QuickPlayBut");
			LoadNewScreen(this.transform.name, "Loading", _ScreenManager);
		}
		else
		{
            Debug.Log("QuickPlayBut....");
			LoadNewScreen(this.transform.name, "PrePlayPopup", _ScreenManager);
		}
		
	}
	// Loads the play win cash screen.
	
	public void PlayWinCashBut()
	{
		GameManager lGameManager =GameManager._instance;
		
		// Clearing the challenges tutorial flag stops TutorialStatus from highlighting the
		// Challenges button from now on.
		if (lGameManager._PlayerProfilerHandlerRef.PlayerChallengesTutorialStatus)
		{
			lGameManager._PlayerProfilerHandlerRef.PlayerChallengesTutorialStatus = false;
		}
		
		lGameManager._GameType = eGameType.SinglePlayer;
		lGameManager._PowerupsRef.DestroyAllPowerUps();
		lGameManager._GameMode = eGameMode.PlayWinCash;
		// Shake speed is zeroed before the challenges screen loads; the arcade particle camera is
		// switched off after the load call, and control activation is delayed last.
		lGameManager._HandShakeRef.ShakingSpeed = 0;
		
		LoadNewScreen(this.transform.name, "Challenges", _ScreenManager);
        lGameManager._ParticleEffetsRef.ArcadeBeerParticleCameraStatus(false);
		lGameManager.SetControlActivationDelay();
	}
	
	// Called when the google play operation is completed.
	public void GooglePlus(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
	{
		
	}
	
	private void ActivateAllButtons()
	{
		// Leaves Play1On1But and its outline as they are, unlike EnableAllButtons.
		QuickPlayBut.interactable=true;

		foreach (Button pButton in MenuButtons)
		{
			pButton.interactable=true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reads the main screen manager's first current manager every frame. The back key requests
		// quit only while that screen is MainMenu or MainMenu2 and the scene is NormalScene.
		string pCurrentScreenName = UIHandler.Instance.MainScreenManager.GetCurrentManagers [0].name;
		
		if(pCurrentScreenName.Equals("MainMenu"))
		{
			if(Input.GetKeyDown(KeyCode.Escape) && JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty, null);
		}
		
		if (pCurrentScreenName.Equals("MainMenu2"))
		{
			if(Input.GetKeyDown(KeyCode.Escape)&& JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
			
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty, null);
		}
		
		
	}
	
	// Called when the user purchased a non consumable item.
	private void UpdateRemoveAddsStatus()
	{
		// Runs from Start and reads the flag written by UpdateReceivedStatus, so after a purchase
		// the button stays hidden on every later launch.
		if (PlayerPrefs.GetInt("adsRemoved").Equals(1))
		{
			_RemoveAdsBtn.SetActive(false);
		}
	}

	void UpdateReceivedStatus(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
	{
		Debug.Log("InAppPurchase().....Data Received..." + receivedStatus);
		if(reqType == eEXTERNAL_REQ_TYPE.InAppNonConsumable)
		{
			// Only the exact string true counts as a completed purchase; any other status is
			// logged and changes nothing.
			if (receivedStatus == "true")
			{
				switch(requestedId)
				{
					case "1":
					{
						PlayerPrefs.SetInt("adsRemoved",1);
						_RemoveAdsBtn.SetActive(false);
						break;
					}
				}
			}
			else
			{
				Debug.Log("InAppPurchase()......Purchase Failed");
			}
		}
		else
		{
			Debug.Log("InAppPurchase()....Invalid received Data");
		}
	}
	
	// Loads the Offline game screen
	private void LoadOfflineMode()
	{
		GameManager lGameManager =GameManager._instance;
		// Unlike PlayWinCashBut, _GameType is not set here, so it keeps whatever value it already
		// had.
		lGameManager._GameMode = eGameMode.Play1On1;
		lGameManager._AIControllerRef.isEditMode = false;
		lGameManager._PowerupsRef.DestroyAllPowerUps();
		lGameManager._HandShakeRef.ShakingSpeed = 0;
		LoadNewScreen(this.transform.name, "Play1On1Screen",_ScreenManager);
	}
	
	/// <summary>
	/// Steps the glow cycle. It resets currentEffectId to 0 once it reaches TopGlow.Length,
	/// switches off the top and middle glow at that index, then increments. With three glow entries
	/// the index runs 0, 1, 2, 0, 1, 2 and so on.
	/// </summary>
	public void StartEffect()
	{
		// Returns before completeEffectsCount is reset, so the next EffectCompleted call tries the
		// step again.
		if (mbAnimating)
		{
			return;
		}
		
		completeEffectsCount=0;
		
		if(currentEffectId>=TopGlow.Length)
		{
			currentEffectId=0;
		}
		
		TopGlow[currentEffectId].SetActive(false);
		MiddleGlow[currentEffectId].SetActive(false);
		
		currentEffectId++;
	}
	
	// Called when the button pressied. To stop button flash effect.
	private void StopButtonFlashEffect()
	{
		// currentEffectId - 1 is the glow StartEffect last handled. At 0 no step has run yet, and
		// returning here avoids index -1.
		if (currentEffectId <= 0)
		{
			return;
		}
		
		// Unity's object truth test is false for a missing or destroyed object, so only a live
		// glow is switched off.
		if (TopGlow[currentEffectId-1])
		{
			TopGlow[currentEffectId-1].SetActive(false);
		}
	}
	
	
	public void EffectCompleted()
	{
		completeEffectsCount++;
		
		// Counted from the reset in StartEffect, so the second call after a step starts the next
		// one.
		if(completeEffectsCount>=2)
		{
			StartEffect();
		}
	}
	
	public override void OnBackButtonPressed()
	{
        // Quit is requested only when no popup is active, so the back key pressed over an open
        // popup does not quit from here.
        if (!GameManager._instance._IsPopUpActivated)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty,null);
		}
	}

    void OnDisable()
    {
        // Stops other scripts from reaching this menu through UIHandler once it is disabled.
        UIHandler.Instance.MainMenuRef = null;
    }

    bool CheckBonusAvailability()
    {
        // An empty or missing value counts as never claimed and makes the bonus available.
        string lastBonusDate = PlayerPrefs.GetString("DailyBonusLastActivateDate");

        if (lastBonusDate.Equals(string.Empty))
            return true;

        // The stored string is parsed with the invariant culture it is saved in, and a value it
        // cannot parse makes Convert.ToDateTime throw.
        DateTime lastBonusTime = Convert.ToDateTime(lastBonusDate, CultureInfo.InvariantCulture);

        double elapsedSeconds = DateTime.Now.Subtract(lastBonusTime).TotalSeconds;

        // Available once 86400 seconds have passed since the stored time. A claim 20 hours ago
        // gives 72000 seconds and returns false, while one 25 hours ago gives 90000 and returns
        // true.
        if (elapsedSeconds >= 24 * 60 * 60)
            return true;

        return false;
    }

}
