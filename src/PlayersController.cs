/*
 * Turn and scoring logic for a cup-throwing game, built on the player list and current-player
 * index inherited from PlayersDataHandler. InitiatePlayers and SetInitialCupsCount prepare the
 * roster and give the first turn to player 0. Each hit then enters UpdateCupsCount, which
 * decrements cup counts and branches into arcade or multiplayer handling. Those handlers raise hit
 * counts and schedule UpdateCupsList to remove cups and step the racking display 0.9 seconds
 * later. On an empty rack they load a new pattern, offer a rebuttal or call DecideWinner, while
 * ChangeControll uses the shooter's hit streak to keep or pass the turn.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Object = System.Object;
using ir.alsavia.lib.Unity.Scripts;

public class PlayersController : PlayersDataHandler
{
    #region Pulic Variables

    /// <summary>
    /// Player whose turn it is. GetCurrentPlayerData sets this together with the inherited index,
    /// so setting it through that method keeps both in step.
    /// </summary>
    public Player _CurrentPlayer;
    /// <summary>
    /// Next player after the current one in list order, wrapping to index 0. With a single player
    /// it is the same object as _CurrentPlayer.
    /// </summary>
    public Player _OpponentPlayer;

    #endregion

    #region Private Variables

    /// <summary>
    /// Rack whose cups UpdateCupsList removes. The mode handlers set it, and the delayed coroutine
    /// reads it only when it resumes, so it holds whichever rack was set last.
    /// </summary>
    PatternRearrangeController mPatternArrangeRef;
    GameManager mGameManagerRef;
    PatternGeneratior mPatternGeneratorRef;

    /// <summary>
    /// Counts the racks started in arcade play. InitiatePlayers resets it to 1, and it rises each
    /// time a rack is cleared and a new pattern loads.
    /// </summary>
    int mNoOfPatternSets = 1;
    /// <summary>
    /// Base points for each sunk cup, before any arcade multipliers.
    /// </summary>
    int ScoreForEachShot = 10;
    #endregion

    #region Properties

    public int GetArcadePatternsCount
    {
        get { return mNoOfPatternSets; }
    }
    #endregion

    void Start()
    {
        // Caches the singleton references. InitiatePlayers and the mode handlers dereference
        // these, so they must not run before this Start.
        mGameManagerRef = GameManager._instance;
        mPatternGeneratorRef = mGameManagerRef._PatternGenerator;
    }

    /// <summary>
    /// Create Default First Player with Default Details
    /// </summary>
    public void CreateDefaultPlayer()
    {
        // Does nothing once any player exists, so it never adds a second default entry.
        if (_Players.Count > 0) return;
        Player lPlayer = new Player(1, 1);
        _Players.Add(lPlayer);
    }
    /// <summary>
    /// Creates Required Player Instances for selected mode
    /// </summary>
    /// <param name="pNoOfPlayers"></param>
    public void InitiatePlayers(int pNoOfPlayers)
    {
        // An empty list is filled with pNoOfPlayers new entries; otherwise the existing entries
        // are adjusted to the current mode.
        if (_Players.Count <= 0)
        {
            for (int i = 0; i < pNoOfPlayers; i++)
            {
                Player lPlayer = new Player(1, 1);
                _Players.Add(lPlayer);
            }
        }
        else
        {
            switch (mGameManagerRef._GameMode)
            {
                case eGameMode.Arcade:
                    // Arcade removes at most one trailing player per call and never the last one
                    // left, e.g. two players and a request for one leaves one.
                    if (pNoOfPlayers != _Players.Count)
                        if(_Players.Count > 1)
                            _Players.RemoveAt(_Players.Count - 1);
                    break;
                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                case eGameMode.PlayWithFriends:
                    // Two-player modes top the list up to at least two entries, adding one player
                    // per call.
                    if (_Players.Count < 2)
                    {
                        Player lPlayer = new Player(1, 1);
                        _Players.Add(lPlayer);
                    }
                    break;
            }
        }

        // Runs after both branches, so reused players also start with zeroed stats, and the
        // rebuttal flag and pattern-set count are cleared for the new match.
        ResetPlayersData();
        mPatternGeneratorRef.OnStart();
        mNoOfPatternSets = 1;
        mGameManagerRef._IsRebuttalUsed = false;
    }

    /// <summary>
    /// Clears / Resets Player Varibles
    /// </summary>
    void ResetPlayersData()
    {
        for (int i = 0; i < _Players.Count; i++)
        {
            _Players[i]._CupsCount = 0;
            _Players[i]._CurrentBeerLevel = 0;
            _Players[i]._HandShakingSpeed = 0;
            _Players[i]._TotalRemainingCups = 0;
            _Players[i]._NoOfThrows = 0;
            _Players[i]._NoOfSuccessThrows = 0;
            _Players[i]._Score = 0;
            _Players[i]._ContinuesHitCount = 0;
            _Players[i]._NoOfBounceShots = 0;
            _Players[i]._CupsRemoved = 0;
        }
    }

    /// <summary>
    /// Sets Players Data
    /// </summary>
    public void SetInitialCupsCount(int pCups)
    {
        for (int i = 0; i < _Players.Count; i++)
        {
            // The per-rack and total counts both start at pCups. Arcade later refills only
            // _CupsCount when a rack empties.
            _Players[i]._CupsCount = pCups;
            _Players[i]._TotalRemainingCups = pCups;
        }

        // Overtime keeps whoever is shooting. Otherwise player 0 gets the first turn, and on an
        // odd rematch count in non-arcade modes ChangeControll runs one second later, so with a
        // zero streak player 1 opens.
        if (mGameManagerRef._GameRunningType != eGameRunningType.OverTime)
        {
            if (mGameManagerRef._RematchCount % 2 == 0)
            {
                GetCurrentPlayerData(0);
            }
            else
            {
                GetCurrentPlayerData(0);
                if (mGameManagerRef._GameMode != eGameMode.Arcade)
                {
                    Invoke("ChangeControll", 1);
                }
            }
        }
    }

    public void GetCurrentPlayerData(int pID)
    {
        SetCurrentPlayerID = pID;
        _CurrentPlayer = _Players[pID];
        // The opponent is the next index, wrapping: with two players, pID 0 gives opponent 1 and
        // pID 1 gives opponent 0.
        _OpponentPlayer = _Players[(pID + 1) >= _Players.Count ? 0 : pID + 1];
    }

    public void UpdateCupsCount(bool isOpponentCup)
    {
        // When the flag is true, the current player's own counts drop; when false, the opponent's
        // counts drop instead. Both paths then run the same mode handler.
        if (isOpponentCup)
        {
            // Only For Player 1 Game Play
            if (GetCurrentPlayerID.Equals(0))
            {
                UpdatePlayerScore();

                if (UIHandler.Instance.IsPlayerUsedShuffle)
                {
                    UIHandler.Instance.IsPlayerUsedShuffle = false;
                }
            }

            _CurrentPlayer._CupsCount--;
            _CurrentPlayer._TotalRemainingCups--;

            _Players[miCurrentPlayerId] = _CurrentPlayer;

            switch (mGameManagerRef._GameMode)
            {
                case eGameMode.Arcade:
                    ArcadeModeActions();
                    break;
                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                case eGameMode.PlayWithFriends:
                    MultiPlayerModeActions(isOpponentCup);
                    break;
            }
        }
        else
        {
            _OpponentPlayer._CupsCount--;
            _OpponentPlayer._TotalRemainingCups--;

            switch (mGameManagerRef._GameMode)
            {
                case eGameMode.Arcade:
                    ArcadeModeActions();
                    break;
                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                case eGameMode.PlayWithFriends:
                    MultiPlayerModeActions(isOpponentCup);
                    break;
            }
        }
    }

    void UpdatePlayerScore()
    {
        switch (mGameManagerRef._GameMode)
        {
            case eGameMode.Arcade:
                QuickPlayUIManager lQuickPlayUI = UIHandler.Instance._QuickPlayUIManagerRef;
                // Arcade points scale by both UI multipliers, e.g. 10 × 2 × 3 = 60 for a normal
                // multiplier of 2 and a fire multiplier of 3. Other modes add a flat 10.
                _CurrentPlayer._Score += ScoreForEachShot * lQuickPlayUI.GetNormalMultiplier * lQuickPlayUI.GetFireModeMultiplier;
                break;
            case eGameMode.PlayWinCash:
            case eGameMode.Play1On1:
            case eGameMode.PlayWithFriends:
                _CurrentPlayer._Score += ScoreForEachShot;
                break;
        }
    }

    public void ChangeControll()
    {
        // Does nothing unless the game is running, so both the idle rebuttal screen and game over
        // block turn changes.
        if (mGameManagerRef._GameState == eGameState.eRunning)
        {
            switch (mGameManagerRef._GameMode)
            {
                case eGameMode.Arcade:
                    mGameManagerRef.GetInputControlRef.ActivateControl();
                    mPatternGeneratorRef.RackingCheck();
                    break;
                case eGameMode.PlayWinCash:
                case eGameMode.Play1On1:
                case eGameMode.PlayWithFriends:
                    int MaxPlayer = _Players.Count;

                    // A streak below 3 passes the turn. At 3 or more the same shooter keeps it,
                    // and the fire effect is switched on for them.
                    if (ContinuesHitCount < 3)
                    {
                        if (mGameManagerRef._GameRunningType == eGameRunningType.Rebuttal)
                        {
                            GameRebuttalActions();
                        }
                        else
                        {
                            // A zero streak switches the fire effect off before the index changes,
                            // so it applies to the player whose turn is ending.
                            if (ContinuesHitCount.Equals(0))
                            {
                                FireParticleStatus(false);
                            }

                            // Only the first pass acts: it wraps from the last index to 0 or steps
                            // to current + 1. With two players, 0 goes to 1 and 1 goes to 0.
                            for (int i = GetCurrentPlayerID; i < MaxPlayer; i++)
                            {
                                if (i.Equals(MaxPlayer - 1))
                                {
                                    GetCurrentPlayerData(0);
                                    break;
                                }

                                if (i.Equals(GetCurrentPlayerID))
                                {
                                    GetCurrentPlayerData(i + 1);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        FireParticleStatus(true);
                    }

                    // Runs after the turn decision, so the speed is set for the player now
                    // shooting.
                    mGameManagerRef._HandShakeRef.SetSpeed();

                    // In PlayWinCash and Play1On1, player 0's turn re-enables input and checks the
                    // rack, while player 1's turn loads the AI's properties. PlayWithFriends takes
                    // no action here.
                    if (GetCurrentPlayerID.Equals(0))
                    {
                        if (mGameManagerRef._GameMode == eGameMode.PlayWinCash || mGameManagerRef._GameMode == eGameMode.Play1On1)
                        {
                            UIHandler.Instance.LoadPopupScreen("PlayerPopupsScreen");
                            UIHandler.Instance._MultiPlayerGamePlayRef.ChangePlayer(GetCurrentPlayerID);
                            mGameManagerRef.GetInputControlRef.ActivateControl();
                            mPatternGeneratorRef.RackingCheck();
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                        if (mGameManagerRef._GameMode == eGameMode.PlayWinCash || mGameManagerRef._GameMode == eGameMode.Play1On1)
                        {
                            UIHandler.Instance.LoadPopupScreen("PlayerPopupsScreen");
                            UIHandler.Instance._MultiPlayerGamePlayRef.ChangePlayer(GetCurrentPlayerID);
                            mGameManagerRef.GetAIControllerRef.GetAIProperties();
                        }
                        else
                        {
                        }
                    }
                    break;
            }
        }
    }

    void GameRebuttalActions()
    {
        // During a rebuttal, player 1 shoots once player 0 has 10 or more successful throws; below
        // that, player 0 keeps shooting.
        if (_Players[0]._NoOfSuccessThrows >= 10)
        {
            GetCurrentPlayerData(1);
        }
        else
        {
            GetCurrentPlayerData(0);
        }
    }

    public void FireParticleStatus(bool pState)
    {
        // Player 0's fire effect is a UI element; any other index uses the scene particle system.
        if (GetCurrentPlayerID.Equals(0))
        {
            UIHandler.Instance._MultiPlayerGamePlayRef.FireEffectStatus(pState);
        }
        else
        {
            mGameManagerRef._FireParticlesRef.SetPlayer2FireParticleStatus(pState);
        }
    }

    void ArcadeModeActions()
    {
        TotalNoOfHits++;
        mbIsArcadeMode = true;
        mGameManagerRef.DecreaseBeerMeter(0, 1);

        // Arcade always removes cups from player 0's rack.
        mPatternArrangeRef = mPatternGeneratorRef._PlayerPatterns[0];
        // The coroutine is started by name so that it can stop itself by name, and the cup removal
        // happens 0.9 seconds later.
        StartCoroutine("UpdateCupsList", 0.9f);
        // An empty rack raises the pattern-set count, loads a new pattern and refills the per-rack
        // count to 10, while _TotalRemainingCups is not refilled.
        if (_CurrentPlayer._CupsCount.Equals(0))
        {
            mNoOfPatternSets++;
            mPatternGeneratorRef.LoadNewPattern();
            _CurrentPlayer._CupsCount = 10;
            if (UIHandler.Instance._QuickPlayUIManagerRef != null)
            {
                UIHandler.Instance._QuickPlayUIManagerRef.UpdateMultiplier();
            }
        }
        if (UIHandler.Instance._QuickPlayUIManagerRef != null)
        {
            UIHandler.Instance._QuickPlayUIManagerRef.UpdateInfoOnCupClear();
        }
    }

    void MultiPlayerModeActions(bool isOpponentCup)
    {
        mbIsArcadeMode = false;
        TotalNoOfHits++;

        // Both branches pick the rack at the current player's index.
        if (GetCurrentPlayerID.Equals(0))
        {
            mPatternArrangeRef = mPatternGeneratorRef._PlayerPatterns[GetCurrentPlayerID];
        }
        else
        {
            mPatternArrangeRef = mPatternGeneratorRef._PlayerPatterns[GetCurrentPlayerID];
        }

        // The beer meter changes at hit time, before the delayed cup removal.
        mGameManagerRef.IncreaseBeerMeter(isOpponentCup);
        StartCoroutine("UpdateCupsList", 0.9f);

        // Only an empty rack ends play or leads to a rebuttal; otherwise the turn continues
        // through ChangeControll.
        if (_CurrentPlayer._CupsCount.Equals(0))
        {
            // In overtime, emptying the rack wins outright with no rebuttal chance.
            if (mGameManagerRef._GameRunningType == eGameRunningType.OverTime)
            {
                DecideWinner();
            }
            else
            {
                ContinuesHitCount = 0;
                FireParticleStatus(false);

                // Reached when a rack empties after a rebuttal was already offered. It returns
                // early, which also skips the fire-mode check at the end.
                if (mGameManagerRef._IsRebuttalUsed)
                {
                    mGameManagerRef.SetRebuttalStatus(true);
                    return;
                }

                // When player 0 finishes, this reads the AI's count in PlayWinCash and Play1On1 or
                // Player2Rebuttals otherwise. When player 1 finishes, it reads the profile
                // handler's count.
                int lRebuttalCount = 0;
                
                switch (GetCurrentPlayerID)
                {
                    case 0:
                        if (mGameManagerRef._GameMode == eGameMode.PlayWinCash || mGameManagerRef._GameMode == eGameMode.Play1On1)
                        {
                            lRebuttalCount = mGameManagerRef.GetAIControllerRef.GetAIRebuttals;
                        }
                        else
                        {
                            lRebuttalCount = Player2Rebuttals;
                        }
                        break;
                    case 1:
                        lRebuttalCount = mGameManagerRef._PlayerProfilerHandlerRef.PlayerRebuttalCount;
                        break;
                }
               
                // With a count of zero the shooter wins, except that player 1 finishing in
                // PlayWinCash still opens the rebuttal screen.
                if (lRebuttalCount.Equals(0))
                {
                    if (!mGameManagerRef._IsRebuttalUsed && GetCurrentPlayerID == 1)
                    {
                        if (mGameManagerRef._GameMode == eGameMode.PlayWinCash)
                        {
                            StartCoroutine("LoadRebuttalSelectionScreen", 0.9f);
                            mGameManagerRef._IsRebuttalUsed = true;
                        }
                        else
                        {
                            DecideWinner();
                        }
                    }
                    else
                    {
                        DecideWinner();
                    }
                }
                else
                {
                    // With a nonzero count, PlayWinCash and Play1On1 open the selection screen
                    // after 0.9 seconds and mark the rebuttal as used. PlayWithFriends only logs.
                    if (!mGameManagerRef._IsRebuttalUsed)
                    {
                        if (mGameManagerRef._GameMode == eGameMode.PlayWinCash || mGameManagerRef._GameMode == eGameMode.Play1On1)
                        {
                            StartCoroutine("LoadRebuttalSelectionScreen", 0.9f);
                            mGameManagerRef._IsRebuttalUsed = true;
                        }
                        else
                        {
                            Debug.Log("Online mode Actions");
                        }
                    }
                }
            }
        }

        if (mGameManagerRef._IsOpponentFireModeActived)
        {
            Invoke("ActivateFireModePlayerControl", 0.75f);
        }
    }

    void ActivateFireModePlayerControl()
    {
    }

    void DecideWinner()
    {
        // The winner is whoever is shooting when this runs.
        if (GetCurrentPlayerID.Equals(0))
        {
            mGameManagerRef._Winner = eWinner.Player1;
        }
        else
        {
            mGameManagerRef._Winner = eWinner.Player2;
        }

        // Setting game over makes any later ChangeControll call do nothing while the screen loads.
        mGameManagerRef._GameState = eGameState.eGameOver;
        StartCoroutine("LoadGameOverScreen", 0.9f);
    }

    public void SetOvertimeModeData()
    {
        for (int i = 0; i < _Players.Count; i++)
        {
            // No floor is applied, so a player with 2 successful throws goes to -1.
            _Players[i]._NoOfSuccessThrows = _Players[i]._NoOfSuccessThrows - 3;
            _Players[i]._ContinuesHitCount = 0;
        }
    }

    public void UpdateNoofThrows()
    {
        // The throw is counted at the current index, although TotalNoOfThrows reads only player 0.
        _Players[GetCurrentPlayerID]._NoOfThrows++;
    }

    IEnumerator LoadRebuttalSelectionScreen(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);

        // Switching to idle stops ChangeControll from passing turns while the player chooses.
        mGameManagerRef._GameState = eGameState.eIdle;
        UIHandler.Instance.LoadPopupScreen("RebuttalSelectionScreen");
    }

    IEnumerator LoadGameOverScreen(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);

        mGameManagerRef.OnLevelComplete();
        StopCoroutine("LoadGameOverScreen");
    }

    IEnumerator UpdateCupsList(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        // The arcade flag and the rack are read when the coroutine resumes, not when it was
        // started.
        mPatternArrangeRef.RemoveCups(mbIsArcadeMode);
        // Steps the racking display for the side whose index is current after the delay.
        if (GetCurrentPlayerID.Equals(0))
        {
            mGameManagerRef._RackingInfoHandlerRef.StepUp();
        }
        else
        {
            mGameManagerRef._RackingInfoHandlerRef.OpponentRackingStepUp();
        }

        StopCoroutine("UpdateCupsList");
    }
}
