/*
 * On start, sets the shared rebuttal controller so that the second player's rebuttal counts as the
 * active one.
 */
using UnityEngine;

public class OnlineOpponentRebuttalSelectionStatus : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameManager._instance._RebuttalControllerRef.RebuttalUsingPlayer = eRebuttalUsingPlayer.Player2RebuttalActived;
    }
}
