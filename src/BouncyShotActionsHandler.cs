/*
 * Runs the bouncy-shot sequence. EnableCupsTopCamera(true) moves the step-shot camera forward and,
 * after a second, shows a countdown popup whose number and progress bar are driven by coroutines
 * that reschedule themselves. The countdown ends either through StopCountdown, called when a cup
 * is picked, or by running out, which also calls ShiftControl. EnableCupsTopCamera(false) reverses
 * the camera after a delay and restarts the mode's timer. mIsCountdownStopped is the shared flag
 * that makes pending timer ticks quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BouncyShotActionsHandler : MonoBehaviour
{

    public GameObject _CupsTopCamera;
    public GameObject _CountDownText;
    public GameObject _BallHitEffect;
    public bool _IsCameraMovement;


    private GameObject mCountDownText;
    private Image TimerProgressBar;
    private float mCountdownTimer;
    private float mCamDestroyTime;
    private Text mCountdown;
    private bool mIsCountdownStopped;

    public void EnableCupsTopCamera(bool pStatus)
    {
        // Set before the game-over check, so it is true even when that check returns early.
        _IsCameraMovement = true;
        var pGameManager = GameManager._instance;
        if (pGameManager._GameState == eGameState.eGameOver) return;
        if (pStatus)
        {
            pGameManager.GetInputControlRef._StepShotCamMovement = eStepShotCamMovement.Forward;
             if(pGameManager._GameMode == eGameMode.Arcade)
            {
                UIHandler.Instance._QuickPlayUIManagerRef.SetPauseButtonStatus(false);
            }
           
            StartCoroutine("StartCountdown", 1);
        }
        else
        {
            // The 1.0f becomes pTime, the delay before the camera reverses.
            StartCoroutine("DestroyCupsTopCamera", 1.0f);
        }
    }

    /// <summary>
    /// Reverses the camera after pTime, then restarts the timer that the current mode uses;
    /// PlayWithFriends restarts none.
    /// </summary>
    IEnumerator DestroyCupsTopCamera(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        var pGameManager = GameManager._instance;
        pGameManager.GetInputControlRef._StepShotCamMovement = eStepShotCamMovement.Reverse;
        switch (pGameManager._GameMode)
        {
            case eGameMode.Arcade:
                // enable pause button
                UIHandler.Instance._QuickPlayUIManagerRef.SetPauseButtonStatus(true);    
                UIHandler.Instance._QuickPlayUIManagerRef.StartTimer();
                break;

            case eGameMode.PlayWinCash:
                UIHandler.Instance._MultiPlayerGamePlayRef.StartSessionTime();

                break;
            case eGameMode.Play1On1:
                UIHandler.Instance._MultiPlayerGamePlayRef.StartSessionTime();
                break;

            case eGameMode.PlayWithFriends:
                break;
        }
    }
    IEnumerator StartCountdown(float pDelayTime)
    {
        yield return new WaitForSeconds(pDelayTime);
        GameManager._instance._IsBouncyHitPopupActivated = false;
        mIsCountdownStopped = false;
        //Instantiate the popup
        mCountDownText = Instantiate(_CountDownText);

        //initialize to total cutoff time
        TimerProgressBar = mCountDownText.transform.GetChild(2).GetComponent<Image>();
        // UpdateTime lowers this by one each second and stops once a tick finds it at 0, so the
        // popup shows 3, 2, 1, 0 and closes about four seconds after it appears.
        mCountdownTimer = 3;
        //update game stats
        var pPlayerDataRef = GameManager._instance._PlayersDataRef;
        pPlayerDataRef.NoOfBounceShots++;


        //start the gametime countdown.
        mCountdown = mCountDownText.transform.GetChild(0).GetComponent<Text>();
        mCountdown.text = mCountdownTimer + "";
        // Both are started by name because StopCoroutine(string) only stops coroutines started
        // with the string overload.
        StartCoroutine("UpdateTime", 1);
        // The bar loses 0.013 every 0.05 seconds, about 0.26 per second.
        StartCoroutine("UpdateProgressBar", 0.05f);
    }

    IEnumerator UpdateTime(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        // A stopped countdown lets this tick end without scheduling another.
        if (!mIsCountdownStopped)
        {
            if (mCountdownTimer > 0)
            {
                mCountdownTimer -= 1;
                mCountdown.text = mCountdownTimer + "";
                StartCoroutine("UpdateTime", 1);
            }
            else
            {
                    StopCountdown();
                    ShiftControl();
            }
            
        }
    }

    IEnumerator UpdateProgressBar(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        if (!mIsCountdownStopped)
        {
            TimerProgressBar.fillAmount -= 0.013f;
            StartCoroutine("UpdateProgressBar", 0.05f);
        }

    }



    /// <summary>
    /// Does nothing while GetCurrentPlayerID is 1; otherwise sets the stop flag, removes the popup,
    /// schedules the camera reversal and halts both timer coroutines.
    /// </summary>
    public void StopCountdown()
    {
        if(GameManager._instance._PlayersDataRef.GetCurrentPlayerID.Equals(1))
        {
            return;
        }
        mIsCountdownStopped = true;
        mCountdown.text = string.Empty;
        Destroy(mCountDownText);
        EnableCupsTopCamera(false);
        _IsCameraMovement = false;
        StopCoroutine("UpdateProgressBar");
        StopCoroutine("UpdateTime");

    }
    
     /// <summary>
     /// Clears _IsBouncyHit so cup clicks are ignored, schedules the camera reversal after 0.1, and
     /// calls DelayForControlShift with 1.3.
     /// </summary>
     private void ShiftControl()
    {
        GameManager._instance._IsBouncyHit = false;
        StartCoroutine("DestroyCupsTopCamera", 0.1);
        GameManager._instance._PatternGenerator.DelayForControlShift(1.3f);
    }

}
