/*
 * Runs this screen's entry step, then sets the shared rebuttal controller so the second player's
 * rebuttal is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentRebuttalSelectionUIManager : GuiItemsManagerExtended
{
    // Use this for initialization
    void Start()
    {
        BeginEntry();
        GameManager._instance._RebuttalControllerRef.RebuttalUsingPlayer = eRebuttalUsingPlayer.Player2RebuttalActived;
    }
}
