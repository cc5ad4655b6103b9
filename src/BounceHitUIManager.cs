/*
 * Popup shown after a bounce hit. It flags the popup as active, clears power-ups, stops the
 * current mode's timer and shows a message. When the current player ID is 1 it simply closes after
 * one second. Otherwise, after 1.5 seconds it turns on the cups top camera before closing, so a
 * cup can be chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BounceHitUIManager : GuiItemsManagerExtended
{

    [SerializeField]
    private Text _Info;

    void Awake()
    {
        GameManager._instance._IsPopUpActivated = true;
    }

    // Use this for initialization
    void Start()
    {
        BeginEntry(null);

        GameManager mGameManagerRef = GameManager._instance;
        mGameManagerRef._PowerupsRef.DestroyAllPowerUps();
        mGameManagerRef._IsBouncyHitPopupActivated = true;
        mGameManagerRef.isPreviousBounceShot = true; // to track up while quitting the game with this action

        StopTimer();

        if (mGameManagerRef._PlayersDataRef.GetCurrentPlayerID.Equals(1))
        {
            Invoke("DisableScreen", 1f);
            _Info.text = "OPPONENT CHOOSING A CUP \n TO REMOVE";
        }
        else
        {
            // The coroutine is started by name, with 1.5 passed in as its delay.
            StartCoroutine("CloseScreen", 1.5f);
            _Info.text = "CHOOSE ONE CUP TO REMOVE";
        }
    }

    void StopTimer()
    {
        // PlayWithFriends and any unlisted mode have no timer to stop.
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.Arcade:
                UIHandler.Instance._QuickPlayUIManagerRef.StopTimer();
                break;
            case eGameMode.PlayWinCash:
                UIHandler.Instance._MultiPlayerGamePlayRef.StopSessionTime();
                break;
            case eGameMode.Play1On1:
                UIHandler.Instance._MultiPlayerGamePlayRef.StopSessionTime();
                break;
            case eGameMode.PlayWithFriends:
                break;
            default:
                break;
        }
    }

    IEnumerator CloseScreen(float pDelayTime)
    {
        yield return new WaitForSeconds(pDelayTime);
        OnCloseButtonPressed();
    }

    void DisableScreen()
    {
        // Only this path clears the bouncy-hit popup flag. The close-button path leaves it set and
        // opens the cups camera instead.
        GameManager._instance._IsBouncyHitPopupActivated = false;
        LoadNewScreen(this.gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
        GameManager._instance._IsPopUpActivated = false;
    }

    public void OnCloseButtonPressed()
    {
        GameManager._instance._BouncyShotActionHandlerRef.EnableCupsTopCamera(true);
        LoadNewScreen(this.gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
        GameManager._instance._IsPopUpActivated = false;
    }
}
