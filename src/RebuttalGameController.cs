/*
 * Holds the rebuttal state for a match: which side triggered it, its status, whether the selection
 * screen is open and the player index the rebuttal applies to. SetRebuttalSelectionDetails derives
 * that index from whether the AI made the choice, and Reset returns everything to its empty state.
 */
using UnityEngine;

public class RebuttalGameController : MonoBehaviour
{
    private eRebuttalUsingPlayer mRebuttalUsingPlayer;
    private eRebuttalStatus mRebuttalStatus;

    private bool mIsRebuttulSelectionScreenActived;
    /// <summary>
    /// Index of the player who shoots the rebuttal; -1 after Reset.
    /// </summary>
    private int mRebuttalActivedPlayerID;

    #region Properties

    public int GetRebuttalActivedPlayerID
    {
        get { return mRebuttalActivedPlayerID; }
        set { mRebuttalActivedPlayerID = value; }
    }

    public bool IsRebuttulSelectionScreenActived
    {
        get { return mIsRebuttulSelectionScreenActived; }
        set { mIsRebuttulSelectionScreenActived = value; }
    }

    public eRebuttalUsingPlayer RebuttalUsingPlayer
    {
        get { return mRebuttalUsingPlayer; }
        set { mRebuttalUsingPlayer = value; }
    }

    public eRebuttalStatus RebuttalStatus
    {
        get { return mRebuttalStatus; }
        set { mRebuttalStatus = value; }
    }

    #endregion

    #region Public Functions

    public void SetRebuttalSelectionDetails(bool pIsAI)
    {
        // An AI choice marks player 2 as the user and sets index 0, and a human choice marks
        // player 1 and sets index 1. This applies only in PlayWinCash and Play1On1; other modes
        // only log and leave the index unchanged.
        if (pIsAI)
        {
            RebuttalUsingPlayer = eRebuttalUsingPlayer.Player2RebuttalActived;
        }
        else
        {
            RebuttalUsingPlayer = eRebuttalUsingPlayer.Player1RebuttalActived;
        }

        switch (RebuttalUsingPlayer)
        {
            case eRebuttalUsingPlayer.Player1RebuttalActived:

                if (GameManager._instance._GameMode == eGameMode.PlayWinCash || GameManager._instance._GameMode == eGameMode.Play1On1)
                {
                    mRebuttalActivedPlayerID = 1;
                }
                else
                {
                    Debug.Log("Online mode Actions");
                }
                break;
            case eRebuttalUsingPlayer.Player2RebuttalActived:

                if (GameManager._instance._GameMode == eGameMode.PlayWinCash || GameManager._instance._GameMode == eGameMode.Play1On1)
                {
                    mRebuttalActivedPlayerID = 0;
                }
                else
                {
                    Debug.Log("Online mode Actions");
                }
                break;
        }
    }

    public void Reset()
    {
        RebuttalUsingPlayer = eRebuttalUsingPlayer.None;
        RebuttalStatus = eRebuttalStatus.None;
        // -1 lies outside every list index, marking that no rebuttal player is set.
        mRebuttalActivedPlayerID = -1;
    }
    #endregion
}
