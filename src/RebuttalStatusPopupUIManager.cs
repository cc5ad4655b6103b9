/*
 * Shows the result of a rebuttal for a few seconds, then closes, and passes the match on to level
 * completion or to overtime. Start fills the message and winner, closes the multiplayer pause
 * screen if there is one, starts a 4-second close timer and raises the popup flag. The popup
 * closes either when the timer ends or when the back button is pressed. Its OnDisable step then
 * ends the level after a failed rebuttal, or sets overtime otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RebuttalStatusPopupUIManager : GuiItemsManagerExtended
{
    public Text InfoText;
    bool isPlayer1Failed;
    // Use this for initialization
    void Start()
    {
        BeginEntry();
        SetRebuttalStatus();
        if (UIHandler.Instance.MultiplayerPauseScreenManager != null)
        {
            UIHandler.Instance.MultiplayerPauseScreenManager.OnCloseScreen();
        }
        // Started by name, with pDelay set to 4 seconds.
        StartCoroutine("CloseScreen", 4.0f);
        GameManager._instance._IsPopUpActivated = true;
    }


    /// <summary>
    /// A failed rebuttal gives the win to the other player: a Player 1 failure shows "You Lose!"
    /// and sets Player 2 as winner, and a Player 2 failure does the reverse. A success only changes
    /// the text, and any other state leaves the text as it was.
    /// </summary>
    void SetRebuttalStatus()
    {
        GameManager l_GM = GameManager._instance;
        switch (l_GM._RebuttalControllerRef.RebuttalUsingPlayer)
        {
            case eRebuttalUsingPlayer.Player1RebuttalActived:
                switch (l_GM._RebuttalControllerRef.RebuttalStatus)
                {
                    case eRebuttalStatus.Failed:
                        InfoText.text = "Rebuttal Failed \n You Lose!";
                        l_GM._Winner = eWinner.Player2;
                        
                        break;
                    case eRebuttalStatus.Successful:
                        InfoText.text = "Rebuttal Successful!";
                        break;
                    default:
                        break;
                }
                break;
            case eRebuttalUsingPlayer.Player2RebuttalActived:
                switch (l_GM._RebuttalControllerRef.RebuttalStatus)
                {
                    case eRebuttalStatus.Failed:
                        l_GM._Winner = eWinner.Player1;
                        InfoText.text = "Rebuttal Failed \n You Win!";
                        
                        break;
                    case eRebuttalStatus.Successful:
                        InfoText.text = "Rebuttal Successful!";
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }
    IEnumerator CloseScreen(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
        GameManager._instance._IsPopUpActivated = false;
    }
    /// <summary>
    /// The status is read before Reset is called, so a failure still leads to OnLevelComplete.
    /// Every other status, success included, calls SetOverTimeStatus.
    /// </summary>
    void OnDisable()
    {
        GameManager l_GM = GameManager._instance;
        if (l_GM._RebuttalControllerRef.RebuttalStatus == eRebuttalStatus.Failed)
        {
            l_GM._RebuttalControllerRef.Reset();
            l_GM.OnLevelComplete();
        }
        else
        {
            l_GM.SetOverTimeStatus();
        }
        GameManager._instance._IsPopUpActivated = false;
    }

    public override void OnBackButtonPressed()
    {
        BackButtonActions();
    }
    /// <summary>
    /// Closes at once, in the same way the timer does.
    /// </summary>
    void BackButtonActions()
    {
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
        GameManager._instance._IsPopUpActivated = false;
    }
}
