/*
 * Offers a player who ran out a timed chance to continue. Update counts mCountDownTime seconds
 * down on the text and fill image and, if nothing was chosen by zero, ends the level. Watching a
 * video ad or paying mCostForBonusCoins coins adds bonus seconds through the quick-play screen and
 * closes the pop-up; closing or Back ends the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveUIManager : GuiItemsManagerExtended
{
    private enum ReviveType
    {
        OutOfTime, OutOfHealth
    }
    [SerializeField]
    private int mBonusTimeForVideoAds;
    [SerializeField]
    private int mBonusTimeForCoins;
    [SerializeField]
    private int mCostForBonusCoins;
    [SerializeField]
    private int mCountDownTime;
    [SerializeField]
    private Text mCoinsText;
    [SerializeField]
    private Text mTotalCoinsText;
    [SerializeField]
    private Text mCountDownTimeText;
    [SerializeField]
    private Text mGetTime1Text;
    [SerializeField]
    private Text mGetTime2Text;
    [SerializeField]
    private Image mCountDownProgressbarImage;
    [SerializeField]
    private ReviveType mReviveType;
    private bool isButtonActionHappened=false;
    private float mCountDownTimer;
    public GameObject _VideoAdsBtm;
    public GameObject _VideoAdsText;
    void Start()
    {
        GameManager._instance._IsPopUpActivated = true;
        BeginEntry(OnEntryCompleted);
        mTotalCoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
        mCountDownTimer = mCountDownTime;
        mCountDownTimeText.text = mCountDownTime + string.Empty;
        mGetTime1Text.text = "Get " + mBonusTimeForVideoAds + " Sec";
        mGetTime2Text.text = "Get " + mBonusTimeForCoins + " Sec";
        Custom();
    }
    /// <summary>
    /// Free and Premium builds keep the video-ad option; both Custom builds hide its button and
    /// label.
    /// </summary>
    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                
                break;
            case eEXTERNAL_Build_Type.Premium:
                
                break;
            case eEXTERNAL_Build_Type.Custom:
                _VideoAdsBtm.SetActive(false);
                _VideoAdsText.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _VideoAdsBtm.SetActive(false);
                _VideoAdsText.SetActive(false);
                break;
        }
    }
    private void Update()
    {
            // Worked example: with mCountDownTime 10, after 2.5 s the timer is 7.5, the text shows
            // 7 because the cast truncates, and the fill is 0.75.
            mCountDownTimer -= Time.deltaTime;
            mCountDownTimeText.text = (int)mCountDownTimer + string.Empty;
            mCountDownProgressbarImage.fillAmount = mCountDownTimer / mCountDownTime;
            // isButtonActionHappened stops the end-of-level call from repeating each frame once
            // the timer is below zero or after a choice was made.
            if (!isButtonActionHappened && mCountDownTimer <= 0)
            {
                OnBackButtonAction();
              
            }
            CheckBackButtonStatus();
        
    }
    private void OnEntryCompleted()
    {
    }
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        switch (pItem.name)
        {
            case "WatchVideoBut":
                // Disabling this component pauses the countdown while the ad plays; the callback
                // turns it back on.
                enabled = false;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "2", VideoAdsCallBack);

                break;
            case "PayCoinsBut":
                // Too few coins opens the no-coins screen on the second pop-up layer and leaves
                // this pop-up and its countdown running.
                if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins < mCostForBonusCoins)
                {
                    LoadNewScreen(null, "NoCoinsScreen", UIHandler.Instance.PopUpScreenManager2);
                }
                else
                {
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins -= mCostForBonusCoins;
                    UIHandler.Instance._QuickPlayUIManagerRef.UpdateOnRevive(mBonusTimeForCoins);
                    GameManager._instance._IsPopUpActivated = false;
                    LoadNewScreen(transform.name, null, _ScreenManager);
                    isButtonActionHappened = true;

                }
                break;
            case "CloseButton":
                OnBackButtonAction();               
                break;
            default:
                break;
        }
    }
    public override void OnBackButtonPressed()
    {
        OnBackButtonAction();
    }
    private void OnBackButtonAction()
    {
        // Set first so that Update does not call this again on the following frames.
        isButtonActionHappened = true;
        GameManager._instance._IsPopUpActivated = false;
        GameManager._instance.OnLevelComplete();
        LoadNewScreen(transform.name, null, _ScreenManager);
    }
    private void VideoAdsCallBack(eEXTERNAL_REQ_TYPE pReqType, string pData, string pResponse)
    {
        // Re-enabled before the type check, so the countdown resumes whatever came back.
        enabled = true;
        if (pReqType != eEXTERNAL_REQ_TYPE.Show_Video_Ads)
            return;

        // Only the exact string "true" grants the bonus; any other answer leaves the pop-up open
        // with the remaining time.
        if (pResponse.Equals("true"))
        {
            UIHandler.Instance._QuickPlayUIManagerRef.UpdateOnRevive(mBonusTimeForVideoAds);
            GameManager._instance._IsPopUpActivated = false;
            LoadNewScreen(transform.name, null, _ScreenManager);
            isButtonActionHappened = true;

        }
        

    }
}
