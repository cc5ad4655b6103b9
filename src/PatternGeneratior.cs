/*
 * Creates and manages the cup-pattern objects on the table. Index 0 is the local player's pattern
 * and index 1 the opponent's, in both mgoPlayerPatterns and _PlayerPatterns. OnStart clears old
 * patterns and loads the triangular layout for the current game mode. Each cup hit then goes
 * through OnCupHitActions into DelayForControlShift, which updates the hit streak. It either hands
 * the turn over after a delay through the ShiftControl coroutine or, on a bouncy hit, shows a
 * popup, and on player one's turn removes a cup chosen from AI samples or at random. Coroutines
 * are started by string name so they can be stopped by name.
 */
using UnityEngine;
using System.Collections;

public class PatternGeneratior : MonoBehaviour {

	[SerializeField]
	public GameObject[] _Petterns;
	[SerializeField]
	public int[] _CupsCount;
	public ePatternType _ePatternType;

	public Transform GetProgressBarObj
	{
		get { return mtProgressBar; }
	}

	[HideInInspector]
	public Transform mtProgressBar;
	[HideInInspector]
	public Transform mtProgressEmpty;

	Quaternion mRotation = Quaternion.identity;
	//|| Cup Pattern Rearange controller Script Reference
	public PatternRearrangeController LocalPatternRearrangeController
	{
		// Needs LoadPattern to have filled index 0.
		get { return mgoPlayerPatterns[0].GetComponent<PatternRearrangeController>(); }
	}

	public PatternRearrangeController OpponentPatternRearrangeController
	{
		// Index 1 is filled only by the two-player branch of LoadPattern.
		get { return mgoPlayerPatterns[1].GetComponent<PatternRearrangeController>(); }
	}

	public PatternRearrangeController[] _PlayerPatterns;

	//|| Instantiated Pattern Reference
	GameObject[] mgoPlayerPatterns;
	GUITexture mpopUps;
	Vector3 mV3PlayerPatternPos;
	Vector3 mV3OpponentPatternPos;
	int miTotalPlayers;
	public void OnStart()
	{
		// The reset runs before miTotalPlayers is refreshed, so it destroys the patterns of the
		// previous session. On the first call the count is still 0, so the loop never reads the
		// unassigned array.
		OnPatternsReset ();
		_ePatternType = ePatternType.etriangular;
		miTotalPlayers = GameManager._instance._PlayersDataRef._Players.Count;
		LoadPattern (_ePatternType);
		GameManager _Manager = GameManager._instance;
		_Manager._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession = 0;
		_Manager._PlayerProfilerHandlerRef.NoOfThrowInSession = 0;
		_Manager._PlayerProfilerHandlerRef.ContinousStreakSession = 0;
	}

	public int GetTotalCups(int pPatternID)
	{ 
		// Returns the number of cups left in pattern 0 (local) or 1 (opponent).
		return  _PlayerPatterns [pPatternID].GetCurrentCupsCount; 
	}
	/// <summary>
	/// Set when a bouncy hit is counted, so the next non-bouncy pass through DelayForControlShift
	/// clears it instead of counting the same hit again.
	/// </summary>
	bool mIsBouncyHit;
	bool mIsEnablePopupImg;

	void LoadPattern( ePatternType type)
	{
		UIHandler.Instance.IsPlayerUsedShuffle = false;
		mIsBouncyHit = false;
		switch (type) 
		{
		// Only the triangular layout is handled; any other type leaves the patterns unchanged.
		case ePatternType.etriangular:
				mgoPlayerPatterns = new GameObject[miTotalPlayers];
				switch (GameManager._instance._GameMode) 
				{
					case eGameMode.Arcade:
						// Arcade has a single pattern at the prefab's own position.
						mgoPlayerPatterns[0] = Instantiate (_Petterns[0]);
						_PlayerPatterns = new PatternRearrangeController[1];
						_PlayerPatterns[0] = mgoPlayerPatterns[0].GetComponent<PatternRearrangeController>();
						break;
					case eGameMode.PlayWinCash:
					case eGameMode.Play1On1:
					case eGameMode.PlayWithFriends:
						// Restarts the index into the AI's removed-cup sample list for the new
						// match.
						mRemoveCupID = 0;
						_PlayerPatterns = new PatternRearrangeController[2];
						for( int p = 0; p < miTotalPlayers; p++)
						{
							mgoPlayerPatterns[p] = Instantiate (_Petterns[0]);
							// Every pattern after the first is moved to the fixed opponent
							// position. That position and the first pattern's prefab position are
							// stored for ChangePatternPositions.
							if(!p.Equals(0))
							{
							mgoPlayerPatterns[p].transform.position = new Vector3 (-0.038f,1.815f,-10.174f);
							mV3OpponentPatternPos = mgoPlayerPatterns[p].transform.position;
							mgoPlayerPatterns[p].transform.eulerAngles = mRotation.eulerAngles;
							_PlayerPatterns[1] = mgoPlayerPatterns[1].GetComponent<PatternRearrangeController>();
							mgoPlayerPatterns[p].name = "OpponentPattern";
							}
							else
							{
								mV3PlayerPatternPos = mgoPlayerPatterns[0].transform.position;
								_PlayerPatterns[0] = mgoPlayerPatterns[0].GetComponent<PatternRearrangeController>();
								mgoPlayerPatterns[p].name = "PlayerPattern";
							}
						}
						
						// The array is rebuilt to miTotalPlayers entries from the created objects,
						// replacing the two-slot array filled in the loop.
						_PlayerPatterns = new PatternRearrangeController[miTotalPlayers];
						for(int p = 0; p < miTotalPlayers; p++)
						{
							_PlayerPatterns[p] = mgoPlayerPatterns[p].GetComponent<PatternRearrangeController>();
						}

						break;

				}

				// Classic matches take their starting count from _CupsCount[0]. Any other running
				// type starts at 3, the same count PatternRearrangeController.Start trims to in
				// OverTime.
				if (GameManager._instance._GameRunningType == eGameRunningType.Classic) 
				{
					GameManager._instance._PlayersDataRef.SetInitialCupsCount (_CupsCount [0]);
				}
				else
				{
					GameManager._instance._PlayersDataRef.SetInitialCupsCount (3);
				}
		break;
		}
	}
	/// <summary>
	/// Change pattern side when player chooses to play with his opponents cup.
	/// </summary>
	public void ChangePatternPositions(int pActivedID)
	{
		// The active pattern goes to the stored player position, turned 180 degrees about Y. The
		// other goes to the opponent position with the base rotation. For example, an ID of 1
		// swaps the two sides. IDs other than 0 and 1 change nothing.
		if (mgoPlayerPatterns.Length > 0) 
		{
			switch (pActivedID) 
			{
			case 0:				
				mgoPlayerPatterns[0].transform.position = mV3PlayerPatternPos;
				mgoPlayerPatterns[0].transform.eulerAngles = mRotation.eulerAngles+new Vector3(0,180,0);

				mgoPlayerPatterns[1].transform.position = mV3OpponentPatternPos;
				mgoPlayerPatterns[1].transform.eulerAngles = mRotation.eulerAngles;

				break;
			case 1:
				mgoPlayerPatterns[1].transform.position = mV3PlayerPatternPos;
				mgoPlayerPatterns[1].transform.eulerAngles = mRotation.eulerAngles+new Vector3(0,180,0);

				mgoPlayerPatterns[0].transform.position = mV3OpponentPatternPos;
				mgoPlayerPatterns[0].transform.eulerAngles = mRotation.eulerAngles;

				break;
			}
		}
	}
    //|| Executed when any cups removed during the game.
	public void OnCupHitActions(bool isOpponentCup)
	{
		GameManager pInstanceRef = GameManager._instance;
		// In the tutorial, only the tutorial UI reacts; no stats, cup counts or turn changes
		// happen.
		if (pInstanceRef._PlayerProfilerHandlerRef.PlayerTutorialStatus) 
		{ 
			UIHandler.Instance._TutorialGamePlayUIManager.OnCupHit (); 
			return; 
		}
		if (pInstanceRef._GameMode == eGameMode.Arcade) 
		{
			pInstanceRef._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession = pInstanceRef._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession + 1;
		}
		else if (pInstanceRef._PlayersDataRef.GetCurrentPlayerID.Equals (0)) 
		{
			pInstanceRef._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession = pInstanceRef._PlayerProfilerHandlerRef.NoOfSuccessThrowInSession + 1;
		}

		// Text popups show in fire mode only when it is not the AI's turn.
		if (pInstanceRef._IsFireModeActived && !pInstanceRef._AIControllerRef._isAITurn) 
		{
			UIHandler.Instance.LoadTextPopups ();
		}
		pInstanceRef._PlayersDataRef.UpdateCupsCount (isOpponentCup);
		// In PlayWithFriends this only logs; every other mode hands the turn over 1.3 seconds
		// later.
		if (pInstanceRef._GameMode == eGameMode.PlayWithFriends) 
		{
			Debug.Log("Online mode Actions");
		}
		else
		{
			DelayForControlShift(1.3f);
		}
	}

	public void DelayForControlShift(float pDelayTime)
	{
		// Returns with no streak change once the game is over or the bouncy-hit popup is already
		// up.
		if(GameManager._instance._GameState == eGameState.eGameOver || GameManager._instance._IsBouncyHitPopupActivated)
			return;

		PlayersController playersData = GameManager._instance._PlayersDataRef;
		if (!GameManager._instance._IsBouncyHit)
		{
			switch (GameManager._instance._GameMode) 
			{
			case eGameMode.Arcade:
				// A pending mIsBouncyHit means this hit was already counted in the bouncy branch,
				// so it only clears the flag.
				if (!mIsBouncyHit) 
				{
					playersData.ContinuesHitCount = playersData.ContinuesHitCount + 1;
					int maxContinousStreakSession = GameManager._instance._PlayerProfilerHandlerRef.ContinousStreakSession;

					// The session best is recorded only from two consecutive hits up, and only if
					// it beats the current best. For example, with a best of 3, reaching 4 stores
					// 4, while a streak of 1 is never stored.
					if (playersData.ContinuesHitCount >= 2 && (playersData.ContinuesHitCount > maxContinousStreakSession))
					{	
						GameManager._instance._PlayerProfilerHandlerRef.ContinousStreakSession = playersData.ContinuesHitCount;
					}
					
					UIHandler.Instance._QuickPlayUIManagerRef.UpdateContinousShots();
				}
				else
				{
					mIsBouncyHit = false;
				}
				break;
			case eGameMode.PlayWinCash:
			case eGameMode.Play1On1:
			case eGameMode.PlayWithFriends:
				if(!mIsBouncyHit)
				{
					playersData.ContinuesHitCount = playersData.ContinuesHitCount + 1;
					// Fire indicators are refreshed only for the first three consecutive hits.
					if(playersData.ContinuesHitCount <= 3)
						UIHandler.Instance._MultiPlayerGamePlayRef.EnableFireIndicators();
				}
				else
				{
					mIsBouncyHit = false;
				}
				break;
			}

			StartCoroutine("ShiftControl",pDelayTime);
		}
		else
		{
			// A bouncy hit counts toward the streak here and raises mIsBouncyHit, so the following
			// normal pass does not count it again.
			playersData.ContinuesHitCount = playersData.ContinuesHitCount + 1;
			mIsBouncyHit = true;
			switch (GameManager._instance._GameMode)
			{
				case eGameMode.Arcade:
					int maxContinousStreakSession = GameManager._instance._PlayerProfilerHandlerRef.ContinousStreakSession;
					if (playersData.ContinuesHitCount >= 2 && (playersData.ContinuesHitCount > maxContinousStreakSession)) 
					{	
						GameManager._instance._PlayerProfilerHandlerRef.ContinousStreakSession = playersData.ContinuesHitCount;
					}

					UIHandler.Instance._QuickPlayUIManagerRef.UpdateContinousShots();
					break;
				case eGameMode.PlayWinCash:
				case eGameMode.Play1On1:
				case eGameMode.PlayWithFriends:
					// In two-player modes each bouncy hit is also tallied as a bounce shot.
					playersData.NoOfBounceShots++;	
					if(playersData.ContinuesHitCount <=3)
								UIHandler.Instance._MultiPlayerGamePlayRef.EnableFireIndicators();
					break;
			}

			// The current player's own pattern is checked. With one cup left the bouncy bonus is
			// dropped, and only arcade moves the turn on. Otherwise the popup opens after 0.25
			// seconds: on player one's turn the AI picks a cup after 2.25 seconds, and on player
			// zero's turn achievement 2 is sent.
			if(playersData.GetCurrentPlayerID.Equals(1))
			{
				if(_PlayerPatterns[1].GetCurrentCupsCount.Equals(1))
				{
					GameManager._instance._IsBouncyHit = false;
					if(GameManager._instance._GameMode == eGameMode.Arcade)
						StartCoroutine("ShiftControl",pDelayTime);
				}
				else
				{
					StartCoroutine("DelayToLoadBouncyHitPopup",0.25f);
					StartCoroutine("DoAiBouncyHitActions",2.25f);
				}
			}
			else
			{
				if(_PlayerPatterns[0].GetCurrentCupsCount.Equals(1))
				{
					GameManager._instance._IsBouncyHit = false;
					if(GameManager._instance._GameMode == eGameMode.Arcade)
						StartCoroutine("ShiftControl",pDelayTime);
				}
				else
				{
					StartCoroutine("DelayToLoadBouncyHitPopup",0.25f);
					AchievementHandler.Instance.Achievements[2].SendAchievementData();
				}
			}
		}
	}

	IEnumerator DelayToLoadBouncyHitPopup(float pWaitTime)
	{
		yield return new WaitForSeconds(pWaitTime);
		UIHandler.Instance.LoadPopupScreen("BouncyHitPopup");
	}

	IEnumerator ShiftControl(float pWaitTime)
	{
		yield return new WaitForSeconds (pWaitTime);
		// The turn changes only if the game is still running after the wait.
		if (GameManager._instance._GameState .Equals (eGameState.eRunning))
			GameManager._instance._PlayersDataRef.ChangeControll ();
	}

	//|| Executed when any cup set re arranged during the game. For t0 reorder cups set.
	public void PatternsRearrange(int pPatternID)
	{
		_PlayerPatterns [pPatternID].RearrangeCups ();
	}

	public void OnPatternsReset()
	{
		// Uses the player count of the last load, then also destroys the ball currently in play.
		for (int fi = 0; fi < miTotalPlayers; fi++) 
		{
			if( mgoPlayerPatterns[ fi ] != null )
				Destroy( mgoPlayerPatterns[ fi ] );
		}
		GameManager._instance._InputControllerRef.DestroyCurrentBall (true);
	}

	public void LoadNewPattern()
	{
		// Replaces the local pattern after 0.8 seconds through DelayToLoadNewPattern.
		StartCoroutine ("DelayToLoadNewPattern",0.8f);
	}

	public void RackingCheck()
	{
		// Does nothing during the tutorial. Player zero gets the racking choice, and player one is
		// racked by the AI only in single-player games; other game types only log.
		if (!GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus) 
		{
			if (GameManager._instance._PlayersDataRef.GetCurrentPlayerID.Equals (0)) 
			{
				_PlayerPatterns [0].StartRacking();
			} 
			else 
			{
				if (GameManager._instance._GameType == eGameType.SinglePlayer) 
				{
					_PlayerPatterns [1].StartAIRacking();
				}
				else
				{
					Debug.Log("Multiplayer Mode Actions");
				}
			}
		}
	}

	IEnumerator DelayToLoadNewPattern(float pDelay)
	{
		yield return new WaitForSeconds (pDelay);
		// Only the local pattern is replaced, and no new one is created once the game is over.
		if (mgoPlayerPatterns [0] != null) 
		{
			Destroy (mgoPlayerPatterns [0].gameObject);
		}

		if (GameManager._instance._GameState != eGameState.eGameOver) 
		{
			mgoPlayerPatterns [0] = Instantiate (_Petterns [0]);
			_PlayerPatterns[0] = mgoPlayerPatterns[0].GetComponent<PatternRearrangeController>();
			// The new controller must be stored in _PlayerPatterns[0] so GetTotalCups and
			// RackingCheck see the fresh cups.
			GameManager._instance._RackingInfoHandlerRef.ResetRackingInfo();
		}
		StopCoroutine ("DelayToLoadNewPattern");
	}
	IEnumerator DoAiBouncyHitActions(float pDelayTime)
	{
		yield return new WaitForSeconds(pDelayTime);
		if (GameManager._instance._GameState != eGameState.eGameOver) 
		{
			// Outside edit mode the AI replays recorded removals. mRemoveCupID picks this bouncy
			// hit's entry from _StepShotRemovedCupIds; an ID of -1 means no entry is available.
			if (!GameManager._instance._AIControllerRef.isEditMode) 
			{
				bool isCutRemoved = false;
				int iCupID = -1;
				CJSON.JSONObject pAISamples = PlayerSamples.Instance.AISamples;
					int iLength = pAISamples.GetField ("_StepShotRemovedCupIds").list.Count;
					if (iLength > 0) 
					{
						// For example, with samples [4, 7] the first bouncy hit removes cup 4, the
						// second cup 7, and the third falls back to a random cup.
						if(mRemoveCupID <iLength)
							iCupID = (int)pAISamples.GetField ("_StepShotRemovedCupIds").list [mRemoveCupID].n;
					}

				if (iCupID >= 0) 
				{
					// A cup is removed by calling its CupFinder.OnMouseUp, the same path as a
					// player's click.
					foreach (Transform cup in mgoPlayerPatterns[ 1 ].transform) 
					{
						if (cup.GetComponent<CupFinder> ()._CupID.Equals (iCupID) == true) 
						{
							isCutRemoved = true;
							cup.GetComponent<CupFinder> ().OnMouseUp ();
							break;
						}				
					}
				}
				if (isCutRemoved == false) 
				{
					OfflineCupSelectionToRemove ();
				}
				// The index advances after every attempt, including random fallbacks.
				mRemoveCupID++;
			}		
			else 
			{
				OfflineCupSelectionToRemove ();
			}
		}

		StopCoroutine("DoAiBouncyHitActions");
	}

	void OfflineCupSelectionToRemove()
	{
		// Picks a random cup only while the game is running.
		if (GameManager._instance._GameState != eGameState.eRunning) return;
			int iCountCheck = 0;
			// Random.Range with integers excludes the maximum, so this yields 1 to childCount.
			// With 3 cups it yields 1, 2 or 3, and the loop clicks the child at that one-based
			// position.
			int iRemoveIndex = Random.Range (1, mgoPlayerPatterns [1].transform.childCount + 1);
			foreach (Transform cup in mgoPlayerPatterns[ 1 ].transform)
			{
				iCountCheck++;    
				if(iCountCheck.Equals(iRemoveIndex))
				{
					cup.GetComponent<CupFinder>().OnMouseUp ();
				}
			}
	}

	/// <summary>
	/// Index into the AI's removed-cup samples, reset by LoadPattern in two-player modes.
	/// </summary>
	int mRemoveCupID;
}
