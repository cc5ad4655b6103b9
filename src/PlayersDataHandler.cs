/*
 * Shared player state for the controller subclass: a list of Player records plus the index of
 * whose turn it is. Most properties read or write through that index. Others are pinned to slot 0
 * for the local player or to slot 1 for the second player, so the slot 1 properties need at least
 * two entries in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayersDataHandler : MonoBehaviour
{
    #region Public Properties

    public Sprite _PlayerDefaultImage;

    #endregion

    #region Protected Variables

    [SerializeField]
    protected int miCurrentPlayerId;
    protected int miCupsCount;

    protected bool mbIsArcadeMode;
    #endregion

    #region Public Variables

    /// <summary>
    /// The subclass creates and reuses these entries, and slot 0 is treated as the local player
    /// throughout.
    /// </summary>
    public List<Player> _Players = new List<Player>();

    #endregion

    #region Properties

    public string _Player2Name
    {
        get
        {
            return _Players[1]._PlayerName;
        }
        set
        {
            _Players[1]._PlayerName = value;
        }
    }

    public Sprite _Player2Image
    {
        get
        {
            // Falls back to the shared default sprite when player 2 has no image.
            if (_Players[1]._PlayerImg == null)
            {
                return _PlayerDefaultImage;
            }
            return _Players[1]._PlayerImg;
        }
        set
        {
            _Players[1]._PlayerImg = value;
        }
    }

    /// <summary>
    /// Returns Current Player ID
    /// </summary>
    public int GetCurrentPlayerID
    {
        get { return miCurrentPlayerId; }
    }

    /// <summary>
    /// Sets current player ID
    /// </summary>
    public int SetCurrentPlayerID
    {
        set { miCurrentPlayerId = value; }
    }

    /// <summary>
    /// Replaces the entry at the current index with the given object.
    /// </summary>
    public Player SetPlayerProperties { set { _Players[miCurrentPlayerId] = value; } }

    /// <summary>
    /// Getter for first player's total score
    /// </summary>
    public int GetTotalScore
    {
        get { return _Players[0]._Score; }
    }

    public int TotalNoOfThrows
    {
        get { return _Players[0]._NoOfThrows; }
    }

    public float BeerCurrentLevel
    {
        get
        {
            return _Players[GetCurrentPlayerID]._CurrentBeerLevel;
        }
        set
        {
            // Negative levels are stored as 0, e.g. -0.3 becomes 0; there is no upper bound.
            if (value < 0)
            {
                value = 0;
            }

            _Players[GetCurrentPlayerID]._CurrentBeerLevel = value;
        }
    }

    /// <summary>
    /// Getter / Setter for Handshacking speed
    /// </summary>
    public float PlayerHandShakingSpeed
    {
        get
        {
            return _Players[GetCurrentPlayerID]._HandShakingSpeed;
        }
        set
        {
            // Clamps to the range 0 to 2.5, e.g. 3.1 is stored as 2.5 and -1 as 0.
            if (value < 0)
            {
                _Players[GetCurrentPlayerID]._HandShakingSpeed = 0f;
            }
            else if (value > 2.5f)
            {
                _Players[GetCurrentPlayerID]._HandShakingSpeed = 2.5f;
            }
            else
            {
                _Players[GetCurrentPlayerID]._HandShakingSpeed = value;
            }
        }
    }

    /// <summary>
    /// Getter / Setter for Number of hits
    /// </summary>
    public int TotalNoOfHits
    {
        // The controller increments this as the current player's hit counter, which writes
        // _NoOfSuccessThrows.
        get { return _Players[GetCurrentPlayerID]._NoOfSuccessThrows; }
        set { _Players[GetCurrentPlayerID]._NoOfSuccessThrows = value; }
    }

    public int NoOfSuccesHits
    {
        get { return _Players[0]._NoOfSuccessThrows; }
    }

    /// <summary>
    /// Getter for player Continues Hit Count
    /// </summary>
    public int ContinuesHitCount
    {
        // Streak of the current index. The controller reads it to decide whether a shooter keeps
        // the turn.
        get { return _Players[GetCurrentPlayerID]._ContinuesHitCount; }
        set { _Players[GetCurrentPlayerID]._ContinuesHitCount = value; }
    }

    public int P1ContinuesHiCount
    {
        get { return _Players[0]._ContinuesHitCount; }
        set { _Players[0]._ContinuesHitCount = value; }
    }

    public int P2ContinuesHiCount
    {
        get { return _Players[1]._ContinuesHitCount; }
        set { _Players[1]._ContinuesHitCount = value; }
    }
    public float PlayerConsumedTimer
    {
        get { return _Players[0]._Timer; }
    }

    //Player2 Rebuttals Count
    public int Player2Rebuttals
    {
        get { return _Players[1]._RebuttalCount; }
        set { _Players[1]._RebuttalCount = value; }
    }

    public int Player2ShuffleCount
    {
        get { return _Players[1]._ShuffleCount; }
        set { _Players[1]._ShuffleCount = value; }
    }
    public int NoOfBounceShots { get { return _Players[0]._NoOfBounceShots; } set { _Players[0]._NoOfBounceShots = value; } }
    public int NoOfCupsRemoved { get { return _Players[0]._CupsRemoved; } set { _Players[0]._CupsRemoved = value; } }
    #endregion

    [Serializable]
    public class Player
    {
        public string _PlayerName;
        public Sprite _PlayerImg;

        public int _Score;
        public int _PlayerID;
        public int _CupsCount;
        public int _TotalRemainingCups;

        public int _NoOfThrows;
        public int _NoOfSuccessThrows;
        public int _ScoreMultiplier;
        public int _ContinuesHitCount;
        public int _RebuttalCount;
        public int _ShuffleCount;
        public int _NoOfBounceShots;
        public int _CupsRemoved;

        /// <summary>
        /// Current Beer Level
        /// </summary>
        public float _CurrentBeerLevel;
        /// <summary>
        /// Hand Shaking Speed
        /// </summary>
        public float _HandShakingSpeed;
        public float _Timer;

        public Player(int pScoreMultiplier, int pDefaultMultiplier)
        {
            // Only the score multiplier is set; every other field starts at its type's default.
            _ScoreMultiplier = pScoreMultiplier;
        }
    }
}
