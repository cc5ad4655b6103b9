/*
 * Runs the display of a timed arcade round: a 3-2-1-GO start countdown, a seconds clock, the
 * score, the shuffle button and count, a score multiplier and a fire mode streak bonus. Awake
 * publishes the instance through _intance and UIHandler. Start shows the countdown and resets the
 * display through InitilizeData, and input is enabled and the clock unpaused only when the
 * countdown finishes. Update then ticks the clock once per collected second and drains the fire
 * mode timer. Gameplay code calls the public methods to report hits, cup clears, revives and
 * shuffle purchases. When time runs out with the input idle, the first time opens a revive popup
 * and the second ends the level.
 */
namespace ir.alsavia.lib.Unity.Scripts {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class QuickPlayUIManager : GuiItemsManagerExtended {
		/// <summary>
		/// Starts true so the clock cannot run before the start countdown clears it; while it is
		/// true the pause button ignores clicks.
		/// </summary>
		[SerializeField]
		private bool mbIsPaused = true;

		public static QuickPlayUIManager _intance;

		[SerializeField]
		private RakingInfoSlider slider;

		/// <summary>
		/// Round length in seconds, copied into mfRunningTimeSec on every start and restart.
		/// </summary>
		[SerializeField]
		private float _fTargetTime;

		[SerializeField]
		private Text _TimeText;

		[SerializeField]
		private Text _ScoreText;

		[SerializeField]
		public Text RackingsText;

		[SerializeField]
		GameObject GOSwipeDirText;

		[SerializeField]
		private Button _RearrangeCupsButton;

		[SerializeField]
		private Image _BeerMeter;

		[SerializeField]
		private Transform _CountDownText;

		[SerializeField]
		private Button _PauseButton;

		BeerMeterController _BeerMeterControllerRef;



		[SerializeField]
		private Text _LevelText;

		[SerializeField]
		private Text _PlayerNameText;

		[SerializeField]
		private Text FireModeText;

		[SerializeField]
		private Image _PlayerImg;

		[SerializeField]
		private Image _BeerProgressBar;

		[SerializeField]
		private Image _ForceProgressBar;

		[SerializeField]
		private Text _StartCountDownTimer;

		[SerializeField]
		private GameObject _SliderGlowBg;


		[SerializeField]
		private GameObject _SliderGreenBG;

		[SerializeField]
		private GameObject _Hand;

		[SerializeField]
		private GameObject _HandPres;

		[SerializeField]
		private GameObject _SliderBar;

		[SerializeField]
		private GameObject _SliderValue;

		[SerializeField]
		private Image[] mContinousHitIndicators;

		[SerializeField]
		private Image mFireModeIndicatorEffect;

		[SerializeField]
		private Image MFireModeTimer;

		[SerializeField]
		private Text mScoreMultiplierText;

		[SerializeField]
		private Text mFireModeMultiplierText;

		/// <summary>
		/// Indicates teh Game is in Fifre Mode.
		/// </summary>
		[SerializeField]
		private bool mIsFireModeEnabled;

		/// <summary>
		/// Indicates the Revive has been used Once;
		/// </summary>
		[SerializeField]
		private bool mIsReviveUsed;

		/// <summary>
		/// Full length of fire mode in seconds; the timer refills to this value on each hit while
		/// fire mode is on.
		/// </summary>
		[SerializeField]
		private float mFireModeTime;

		[SerializeField]
		private int mScoreMultiplier;

		[SerializeField]
		private int mFireModeMultiplier;

		/// <summary>
		/// Seconds left on the clock, lowered by one per collected second and held at 0 once
		/// reached.
		/// </summary>
		private float mfRunningTimeSec;

		/// <summary>
		/// Collects Time.deltaTime until it reaches one second; whatever is over one is dropped
		/// when it resets.
		/// </summary>
		private float mfRunningTimeFraction;

		private float mfFireModeTimer;

		/// <summary>
		/// Holds the shuffles the player still has, read from PlayerShuffleCount and lowered on
		/// each use; at 0 the shuffle button no longer shuffles.
		/// </summary>
		public int mNoOfRackingsUsed;

		public int mCountDown;

		private GameManager gmRef;

		private int _CurrentScore;

		#region ACCESSORS

		public bool IsFireModeEnabled {
			get { return mIsFireModeEnabled; }
		}

		public int GetFireModeMultiplier {
			get { return mFireModeMultiplier; }
		}

		public int GetNormalMultiplier {
			get { return mScoreMultiplier; }
		}

		public float GetFillAmount {
			get {
				return _BeerProgressBar.fillAmount;
			}
		}

		#endregion ACCESSORS

		void Awake() {
			Debug.Log("Awake");
			_intance = this;
			gmRef = GameManager._instance;
			UIHandler.Instance._QuickPlayUIManagerRef = this;

 			SoundManager.Instance.PlayBGMusic("GamePlay", 0.3f);

			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsScreen, "Quick Play", null);

            Enable();

        }
		
		public void SwipeTextEnable()
		{
			GOSwipeDirText.SetActive(true);
			StartCoroutine(SwipeText());
		}

		IEnumerator SwipeText()
		{
			yield return new WaitForSeconds(1f);
			GOSwipeDirText.SetActive(false);
		}

		void Start() {
			BeginEntry();

			mCountDown = 3;
			_StartCountDownTimer.text = mCountDown + string.Empty;
			_PauseButton.gameObject.SetActive(false);
			// The coroutine runs up to its first yield here, playing the countdown sound before
			// InitilizeData resets the display. The pause that InitilizeData sets is lifted only
			// when the countdown ends.
			StartCoroutine(StartCountDown());

			InitilizeData();

			gmRef._ParticleEffetsRef.ResetArcadeBeerParticles();
			// ControlMode decides whether the slider bar and its value are shown.
			if (gmRef._PlayerProfilerHandlerRef.ControlMode)
			{
				_SliderBar.SetActive(true);
				_SliderValue.SetActive(true);
			}
			else
			{
				_SliderBar.SetActive(false);
				_SliderValue.SetActive(false);
			}
		}

        void Enable()
        {
      
        }

		//Only for Sports Mode

		void OnDestroy()
		{
			// Only in the sports mode state are background full-screen ads switched off when this
			// screen is destroyed.
			if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
			{
				ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
			}
		}

		private IEnumerator StartCountDown()
		{
			// Each call plays the sound, waits one second and restarts itself. From 3 the text
			// reads 2, 1 and GO after one, two and three seconds, and control is activated after
			// the fourth.
			SoundManager.Instance.PlaySFX("CountDown", 2f);
			yield return new WaitForSeconds(1);
			if (mCountDown > 1)
			{
				//stay in
				mCountDown -= 1;
				_StartCountDownTimer.text = mCountDown + string.Empty;

				StartCoroutine(StartCountDown());
			}
			else if (mCountDown.Equals(1))
			{
				mCountDown -= 1;
				_StartCountDownTimer.text = "GO";
				StartCoroutine(StartCountDown());
			}
			else
			{
				gmRef._InputControllerRef.ActivateControl();
				_StartCountDownTimer.gameObject.SetActive(false);
				mbIsPaused = false;
				_PauseButton.gameObject.SetActive(true);

				// In FentaNorScene the revive counts as already used, so running out of time ends
				// the level at once.
				if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
				{
					mIsReviveUsed = true;
				}
				else
				{
					mIsReviveUsed = false;
				}

				// From here all scaled time runs at 0.8 speed, so the clock in Update ticks every
				// 1.25 real seconds and WaitForSeconds waits stretch the same way.
				Time.timeScale = 0.8f;
				gmRef._PowerupsRef.DestroyAllPowerUps();
				
				StopCoroutine("StartCountDown");
			}
		}

		private void InitilizeData() {
			gmRef.QuickPlayGameOverType = eQuickPlayGameOverType.None;

			mNoOfRackingsUsed = gmRef._PlayerProfilerHandlerRef.PlayerShuffleCount;
			RackingsText.text = "x" + mNoOfRackingsUsed;
			_RearrangeCupsButton.gameObject.SetActive(false);
			_SliderGlowBg.SetActive(false);
			_SliderGreenBG.SetActive(false);

			mbIsPaused = true; //Turning the Timer to pasused State initially
			_ScoreText.text = "0";

			gmRef._HandShakeRef.ShakingSpeed = 0;

			// The BeerMeterController must sit on this same GameObject; it is also handed to
			// GameManager for other code.
			_BeerMeterControllerRef = GetComponent<BeerMeterController>();
			gmRef._ArcadeBeerMeterControllerRef = _BeerMeterControllerRef;
			gmRef._RackingInfoHandlerRef.InitilizeArcadeSlider(slider);

			//For Particle Camera
			gmRef._ParticleEffetsRef.ArcadeBeerParticleCameraStatus(true);
			
			//Initializing Player Progile UI
			_LevelText.text = gmRef._PlayerProfilerHandlerRef.PlayerLevelNo + string.Empty;
			_PlayerNameText.text = gmRef._PlayerProfilerHandlerRef.PlayerName;
			_PlayerImg.sprite = gmRef._PlayerProfilerHandlerRef.PlayerImage;

			_BeerProgressBar.fillAmount = 0f;

			mfRunningTimeSec = _fTargetTime;

			UIHandler.Instance.IsPlayerUsedShuffle = false;

			UIHandler.Instance._ArcadeBeerParticleCameraRef.SetArcadeGameplayRef();

			mScoreMultiplier = 1;
			mScoreMultiplierText.text = "x" + mScoreMultiplier;

			// Also sets the shared ContinuesHitCount back to 0.
			ResetFireMode();
		}

		void Update() {
			PlayerProfilerHandler _ProfileRef = GameManager._instance._PlayerProfilerHandlerRef;

			if(JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
			{
				// The shuffle count is saved every frame in the normal scene, whether or not the
				// round is running.
				PlayerPrefs.SetInt ("JShufflCount", _ProfileRef.PlayerShuffleCount);
			}

			// The clock and fire mode move only while the state is eRunning and mbIsPaused is
			// false; CheckBackButtonStatus runs whenever the state is eRunning.
			if (gmRef._GameState == eGameState.eRunning) {
				if (!mbIsPaused) {
					mfRunningTimeFraction += Time.deltaTime;
					if (mfRunningTimeFraction >= 1f) {
						mfRunningTimeFraction = 0f;
						UpdateTime();
					}

					if (mIsFireModeEnabled)
					{
						mfFireModeTimer -= Time.deltaTime;
						// The fill shows the share of fire mode left; for example, 2.5 of 5
						// seconds gives 0.5.
						MFireModeTimer.fillAmount = mfFireModeTimer/ mFireModeTime;
						if (mfFireModeTimer <= 0)
						{
							ResetFireMode();
                        }
					}
				}

				CheckBackButtonStatus();
			}
		}

		private void UpdateTime() {
			// With _fTargetTime at 60, the first tick shows 59; at 0 the value is pinned to 0.
			mfRunningTimeSec--;
			if (mfRunningTimeSec <= 0) {
				mfRunningTimeSec = 0f;

				// The round ends only when the input is idle; otherwise the clock stays at 0 and
				// the check repeats on each later tick.
				if(GameManager._instance._InputControllerRef.InputState == geInputState.Idle)
				{
					gmRef._GameState = eGameState.ePause;

					// The second time-out ends the level as TimeUp and disables this component,
					// which stops Update; the first opens ReviveOutOfTimeScreen instead.
					if (mIsReviveUsed == true)				
					{
						gmRef.QuickPlayGameOverType = eQuickPlayGameOverType.TimeUp;
						gmRef.OnLevelComplete();
						enabled = false;
					}
					else
					{
						LoadNewScreen(null, "ReviveOutOfTimeScreen", UIHandler.Instance.PopUpScreenManager);
						mIsReviveUsed = true;
					}

				}


			}
			_TimeText.text = mfRunningTimeSec + string.Empty;
		}


		public void UpdateContinousShots()
		{
			// Reads the shared hit streak kept in PlayersData.
			int lContinousShotsCounter = gmRef._PlayersDataRef.ContinuesHitCount;

			if (mIsFireModeEnabled)
			{
				// In fire mode, a streak of 0 ends fire mode; any other streak raises the
				// multiplier by one and refills the timer.
				if (lContinousShotsCounter == 0)
				{
					ResetFireMode();
				}
				else
				{
					mFireModeMultiplier++;
					mFireModeMultiplierText.text = "x" + mFireModeMultiplier;
					mfFireModeTimer = mFireModeTime;
				}
			}
			else
			{
				// Outside fire mode, indicators up to the streak are lit: a streak of 2 lights
				// indices 0 and 1 and hides the rest.
				for (int lIndex = 0; lIndex < mContinousHitIndicators.Length; lIndex++) {
					if (lIndex <= lContinousShotsCounter - 1) {
						mContinousHitIndicators[lIndex].gameObject.SetActive(true);
					} else {
						mContinousHitIndicators[lIndex].gameObject.SetActive(false);
					}
				}

				// A streak of three or more starts fire mode at multiplier 2; the timer is already
				// full because ResetFireMode set it.
				if (lContinousShotsCounter >= 3) {

					mFireModeIndicatorEffect.gameObject.SetActive(true);
					MFireModeTimer.gameObject.SetActive(true);
					mFireModeMultiplierText.gameObject.SetActive(true);

					FireModeText.text = "YOU ARE ON FIRE MODE";
					mIsFireModeEnabled = true;

					mFireModeMultiplier = 2;
					mFireModeMultiplierText.text = "x" + mFireModeMultiplier;
				}
            }
		}

		private void ResetData() {
			// Brings the round back to its start state and reruns the start countdown, which
			// unpauses the clock when it ends. Unlike InitilizeData, it leaves the shuffle count
			// and IsPlayerUsedShuffle as they are.
			mbIsPaused = true;
			slider.ResetBG();
			_BeerMeterControllerRef.OnRestart();
			mfRunningTimeSec = _fTargetTime;
			_TimeText.text = mfRunningTimeSec + string.Empty;
			mfRunningTimeFraction = 0f;
			_ScoreText.text = "0";
			_BeerProgressBar.fillAmount = 0f;

			mCountDown = 3;
			_StartCountDownTimer.gameObject.SetActive(true);
			_StartCountDownTimer.text = mCountDown + string.Empty;
			gmRef._InputControllerRef.DisableHand();

			mScoreMultiplier = 1;
			mScoreMultiplierText.text = "x" + mScoreMultiplier;
			ResetFireMode();

			StartCoroutine(StartCountDown());
		}

		private void ResetFireMode()
		{
			gmRef._PlayersDataRef.ContinuesHitCount = 0;

			mIsFireModeEnabled = false;
			mfFireModeTimer = mFireModeTime;
			mFireModeMultiplier = 1;

			MFireModeTimer.gameObject.SetActive(false);
			mFireModeIndicatorEffect.gameObject.SetActive(false);
			mFireModeMultiplierText.gameObject.SetActive(false);
			for (int lIndex = 0; lIndex < mContinousHitIndicators.Length; lIndex++) {
				mContinousHitIndicators[lIndex].gameObject.SetActive(false);
			}

			FireModeText.text = string.Empty;
		}

		public override void OnSelectedEvent(GUIItem pItem) {
			if (mbAnimating)
			{
				return;
			}

			SoundManager.Instance.PlaySFX("ButtonClick");
			switch (pItem.name) {
				case "PauseBut":
					// While paused, including the start countdown, the button does nothing; the
					// pause popup opens only while the hand is enabled and no other popup is up.
					if (mbIsPaused) {
						return;
					}
					if (gmRef._ISHandEnabled && !gmRef._IsPopUpActivated) {
						BackButtonActions ();
					}
					break;
				
				case "RearrangeBut": 
					// With no shuffles left, only the normal scene opens OutOfResuffleScreen and
					// disables this screen's input; other scenes just ignore the click.
					if (mNoOfRackingsUsed == 0) {
						if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.NormalScene)
						{
							LoadNewScreen(null, "OutOfResuffleScreen", UIHandler.Instance.PopUpScreenManager);
							_ScreenManager.DisableInput ();
						}
						
						return;
					}

					UIHandler.Instance.IsPlayerUsedShuffle = true;

					mNoOfRackingsUsed--;
					// The profile gets the new count, which Update then saves to PlayerPrefs in
					// the normal scene.
					gmRef._PlayerProfilerHandlerRef.PlayerShuffleCount = mNoOfRackingsUsed;
					RackingsText.text = "x" + mNoOfRackingsUsed;
					_RearrangeCupsButton.gameObject.SetActive(false);
					_SliderGlowBg.SetActive(false);
					_SliderGreenBG.SetActive(false);
					gmRef._PatternGenerator.PatternsRearrange(0);

					// The hand hint is hidden and its flag cleared on the first shuffle, so
					// SetRearrangeCupsButtonStatus stops showing it.
					if (gmRef._PlayerProfilerHandlerRef.PlayerShuffelPressStatus)
					{
						_HandPres.SetActive(false);
						gmRef._PlayerProfilerHandlerRef.PlayerShuffelPressStatus = false;
					}

					break;
				case "ChangeEnv": gmRef._EnvironmentSelectionRef.ChangeDummyEnv ();
					break;
				default:
					break;
			}
		}

		public void UpdateInfoOnCupClear() {

			_CurrentScore = gmRef._PlayersDataRef.GetTotalScore;
			_ScoreText.text = _CurrentScore + string.Empty;
			StartCoroutine(StartTextAnim(_ScoreText));
		}

		IEnumerator StartTextAnim(Text pText, float pStartDelay = 0, float pStopTime = 1.0f)
		{
			yield return new WaitForSeconds(pStartDelay);
			// The text must carry an AnimationWithCurves_UI component; StopTextAnim stops the
			// animation pStopTime seconds later.
			pText.GetComponent<AnimationWithCurves_UI>().Animate();
			StartCoroutine(StopTextAnim(pText, pStopTime));
		}

		IEnumerator StopTextAnim(Text pText, float pStopTime = 1.0f)
		{
			yield return new WaitForSeconds(pStopTime);
			pText.GetComponent<AnimationWithCurves_UI>().StopAnimating();
		}

		public void UpdateMultiplier()
		{
			mScoreMultiplier++;
			mScoreMultiplierText.text = "x" + mScoreMultiplier;

			StartCoroutine(StartTextAnim(mScoreMultiplierText));
		}

		public void UpdateOnRevive(int pTime) {
			// Adds the extra seconds and clears the fraction so the next tick is a full second
			// away. It then sets eRunning, replacing the ePause set by UpdateTime, and reactivates
			// control.
			mfRunningTimeSec += pTime;
			_TimeText.text = mfRunningTimeSec + string.Empty;
			mfRunningTimeFraction = 0f;

			gmRef._GameState = eGameState.eRunning;
			gmRef._InputControllerRef.ActivateControl();
			
		}

		public void UpdateOnReShufflePurchase() {
			// Re-reads the count from the profile so the shuffle text matches it again.
			mNoOfRackingsUsed = gmRef._PlayerProfilerHandlerRef.PlayerShuffleCount;
			RackingsText.text = "x" + mNoOfRackingsUsed;
		}

		public void OnInstantShuffle() 
		{
			// Same steps as the RearrangeBut case, but no shuffle is taken from the count.
			UIHandler.Instance.IsPlayerUsedShuffle = true;
			_RearrangeCupsButton.gameObject.SetActive(false);
			_SliderGlowBg.SetActive(false);
			_SliderGreenBG.SetActive(false);
			gmRef._PatternGenerator.PatternsRearrange(0);

			if (gmRef._PlayerProfilerHandlerRef.PlayerShuffelPressStatus)
			{
				_HandPres.SetActive(false);	
				gmRef._PlayerProfilerHandlerRef.PlayerShuffelPressStatus = false;
			}
		}

		public void UpdateTime(int pTime) {
			// Unlike UpdateOnRevive, this adds time without touching the fraction, the game state
			// or the input.
			mfRunningTimeSec += pTime;
			_TimeText.text = mfRunningTimeSec + string.Empty;
		}

		public void OnResume() {
			mbIsPaused = false;
		}

		public void StartTimer() {
			mbIsPaused = false;
		}

		public void StopTimer() {
			mbIsPaused = true;
		}

		public void OnRestart() {
			ResetData();
		}

		public void SetRearrangeCupsButtonStatus(bool pStatus) {
			// Once the player has shuffled, the button stays hidden; IsPlayerUsedShuffle is
			// cleared only in InitilizeData.
			if (UIHandler.Instance.IsPlayerUsedShuffle) {
				return;
			}
			if (_RearrangeCupsButton != null) {
				Debug.Log("BtnStatus--"+pStatus);

				_SliderGlowBg.SetActive(pStatus);
				_SliderGreenBG.SetActive(pStatus);

				_RearrangeCupsButton.gameObject.SetActive(pStatus);
				
				if (gmRef._PlayerProfilerHandlerRef.PlayerShuffelPressStatus)
				{
					_HandPres.SetActive(pStatus);
				}
			}
		}

		public void SetPauseButtonStatus(bool pStatus) {
			_PauseButton.gameObject.SetActive(pStatus);
		}

		public void SetForceProgressBarValue(float pValue)
		{
			// For example, 0.4 gives 0.75, and anything from about 0.533 up fills the bar, since
			// Unity clamps fillAmount to 1.
			_ForceProgressBar.fillAmount = pValue * 1.875f;
		}

		private void BackButtonActions() {
			LoadNewScreen(null, "ArcadePauseScreen", UIHandler.Instance.PopUpScreenManager);
		}

		public override void OnBackButtonPressed() {
			// The pause button's checks guard the back key too, but mbIsPaused is not tested here.
			if (gmRef._ISHandEnabled && !gmRef._IsPopUpActivated) {
				BackButtonActions ();
			}
		}
	}
}
