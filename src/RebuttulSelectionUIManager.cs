/*
 * Runs the rebuttal pop-up for whichever player's turn it is. On the AI's turn (player ID 0) it
 * hides the controls, waits two seconds, spends an AI rebuttal and starts rebuttal mode. On the
 * human's turn (ID 1) it shows the remaining count, a three-step countdown and a draining fill
 * bar. The player can use a rebuttal, watch a video ad instead when none are left on ad-enabled
 * builds, or close, and the countdown running out acts as close. Each exit path closes the pop-up
 * through LoadNewScreen, and OnDisable clears the shared pop-up flag and stops the timer
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RebuttulSelectionUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private Text countDownText;
    [SerializeField]
    private Text InfoText;
    [SerializeField]
    private Image TimerFillBar;
    [SerializeField]
    private Button _CloseButton;
    [SerializeField]
    private Button _RebuttalButton;
    [SerializeField]
    private Button _WatchVideoButton;
    private float mCountdownTimer;
    private void Awake()
    {
        // Raised as soon as the pop-up exists; cleared again by OnDisable and by the close path.
        GameManager._instance._IsPopUpActivated = true;
        _WatchVideoButton.gameObject.SetActive(false);
    }
    void Start()
    {
        BeginEntry(null);
        TimerFillBar.fillAmount = 1f;
        switch (GameManager._instance._PlayersDataRef.GetCurrentPlayerID)
        {
            case 0:
                countDownText.gameObject.SetActive(false);
                InfoText.text = "OPPONENT IS USING REBUTTAL \n PLEASE WAIT...";
                _RebuttalButton.gameObject.SetActive(false);
                _CloseButton.gameObject.SetActive(false);
                // (int)2.5f truncates to 2, so the AI acts after a two-second wait.
                StartCoroutine("AIStartActions",(int)2.5f);
                break;
            case 1:
                // Worked timing: UpdateTime waits 1 s, drops 3 to 2, then 1, then 0, and on the
                // fourth tick (about 4 s) finds it at 0 and closes. The bar loses 0.012 every 0.05
                // s, about 83 steps or 4.2 s, to empty.
                mCountdownTimer = 3f;
                countDownText.gameObject.SetActive(true);
                StartCoroutine("UpdateTime", 1);
                StartCoroutine("UpdateProgressBar", 0.05f);
                if (GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount.Equals(0))
                {
                    InfoText.text = "YOU HAVE 0 REBUTTALS LEFT \n Still Want Rebuttal ?";
                }
                else
                {
                    InfoText.text = "YOU HAVE " + GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount + " REBUTTALS LEFT \n USE NOW ?";
                }

                // With no rebuttals left, the build type decides between offering a video ad and
                // still showing the rebuttal button.
                if (GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount == 0) {
                    Custom();
                }
                else {
                    _WatchVideoButton.gameObject.SetActive(false);
                    _RebuttalButton.gameObject.SetActive(true);
                }
                
                _CloseButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Build types not listed here leave the buttons as Awake and the scene set them.
    /// </summary>
    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                _WatchVideoButton.gameObject.SetActive(true);
                _RebuttalButton.gameObject.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.Premium:
                _WatchVideoButton.gameObject.SetActive(true);
                _RebuttalButton.gameObject.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.Custom:
                _WatchVideoButton.gameObject.SetActive(false);
                _RebuttalButton.gameObject.SetActive(true);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _WatchVideoButton.gameObject.SetActive(false);
                _RebuttalButton.gameObject.SetActive(true);
                break;
        }
    }
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        switch (pItem.name)
        {
            case "CloseButton":
                OnCloseButtonSelectedActions();
                break;
            case "RebuttalButton":
                OnRebuttalSelected();
                break;
            case "WatchVideoBut":
                // The countdown is paused while the ad plays so it does not run out underneath it;
                // VideoCallback restarts it if the ad fails.
                StopCoroutine("UpdateProgressBar");
                StopCoroutine("UpdateTime");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "6", VideoCallback);
                break;
            default:
                break;
        }
    }
    public override void OnBackButtonPressed()
    {
        OnCloseButtonSelectedActions();
    }
    public void OnRebuttalSelected()
    {
        GameManager GMRef = GameManager._instance;
        // The count is only decremented when positive, so choosing rebuttal with none left still
        // starts rebuttal mode without going negative.
        if (GMRef._PlayerProfilerHandlerRef.PlayerRebuttalCount > 0)
            GMRef._PlayerProfilerHandlerRef.PlayerRebuttalCount--;
        GMRef._RebuttalControllerRef.SetRebuttalSelectionDetails(false);
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
        GMRef.OnRebuttalGameMode();
    }
    public void OnCloseButtonSelectedActions()
    {
        GameManager GMRef = GameManager._instance;
        // Only the human player (ID 1) can close; on the AI's turn this does nothing, and the AI
        // coroutine closes the pop-up instead.
        if (GMRef._PlayersDataRef.GetCurrentPlayerID == 1)
        {
           LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
            GMRef._GameState = eGameState.eGameOver;
            GMRef.OnLevelComplete();           
            GameManager._instance._IsPopUpActivated = false;
        }
    }
    /// <summary>
    /// Each run re-schedules itself by name, which is why StopCoroutine with the same name halts
    /// the chain.
    /// </summary>
    private IEnumerator UpdateTime(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        if (mCountdownTimer > 0)
        {
            mCountdownTimer--;
            countDownText.text = mCountdownTimer + string.Empty;
            StartCoroutine("UpdateTime", 1);
        }
        else
        {
            OnCloseButtonSelectedActions();
        }
    }
    private IEnumerator UpdateProgressBar(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        TimerFillBar.fillAmount -= 0.012f;
        StartCoroutine("UpdateProgressBar", 0.05f);

    }
    private IEnumerator AIStartActions(int pDelay)
    {
        GameManager GMRef = GameManager._instance;
        yield return new WaitForSeconds(pDelay);
        GMRef._AIControllerRef.GetAIRebuttals--;
        // true marks this rebuttal as the AI's, where the player paths pass false.
        GMRef._RebuttalControllerRef.SetRebuttalSelectionDetails(true);
        GMRef.OnRebuttalGameMode();
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
    }
    private void OnDisable()
    {
        GameManager._instance._IsPopUpActivated = false;
        GameManager GMRef = GameManager._instance;
        // Only the two multiplayer modes refresh the rebuttal counter on the gameplay screen;
        // other modes just log.
        if (GMRef._GameMode == eGameMode.PlayWinCash || GMRef._GameMode == eGameMode.Play1On1)
        {
            UIHandler.Instance._MultiPlayerGamePlayRef.UpdateRebuttalsCount();
        }
        else
        {
            Debug.Log("Online mode actions");        
        }
        StopCoroutine("UpdateProgressBar");
        StopCoroutine("UpdateTime");
    }
    /// <summary>
    /// Ignores any response not for a video-ad request. A "true" status grants the rebuttal without
    /// touching the player's count; any other status restarts the countdown from the value it
    /// paused at, not from 3.
    /// </summary>
    private void VideoCallback(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType != eEXTERNAL_REQ_TYPE.Show_Video_Ads)
            return;

        if (receivedStatus == "true")
        {
            GameManager GMRef = GameManager._instance;
            GMRef._RebuttalControllerRef.SetRebuttalSelectionDetails(false);
            LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
            GMRef.OnRebuttalGameMode();
        }
        else
        {
            StartCoroutine("UpdateTime", 1);
            StartCoroutine("UpdateProgressBar", 0.05f);
        }

    }
}
