/*
 * Runs the out-of-reshuffles popup, which offers an extra shuffle for mCostForExtraSuffle coins or
 * for watching a video ad. Awake shows the video button and the "or" text, and then Start, through
 * Custom, hides _WatchVideo and _WatchVideoOrText for Custom and CustomWithQuit builds. Both ways
 * of paying call OnInstantShuffle and then OnBackButtonAction. OnBackButtonAction clears the popup
 * flag, re-enables input on the main screen manager and closes the popup. OnDestroy sets timeScale
 * to 0.8 no matter how the popup closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfResuffleUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    int mCostForExtraSuffle;
    [SerializeField]
    Text mCoinsText;
    [SerializeField]
    Text mTotalCoinsText;
    [SerializeField]
    Text mORText;
    [SerializeField]
    Button mWatchVideoButton;
    public GameObject _WatchVideo;
    public GameObject _WatchVideoOrText;

    void Awake()
    {
        mWatchVideoButton.gameObject.SetActive(true);
        mORText.gameObject.SetActive(true);
    }

    void Start()
    {
        BeginEntry(null);
        GameManager._instance._IsPopUpActivated = true;

        // Concatenating with string.Empty turns the integer cost into text, so 50 shows as "50".
        mCoinsText.text = mCostForExtraSuffle + string.Empty;
        mTotalCoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
        Custom();
    }

    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                _WatchVideo.SetActive(false);
                _WatchVideoOrText.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _WatchVideo.SetActive(false);
                _WatchVideoOrText.SetActive(false);
                break;
            default:
                break;
        }
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating == true)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        switch (pItem.name)
        {
            case "WatchVideoBut":
                // The shuffle is not granted here. It is granted only in VideoAdsCallBack when the
                // ad reports success.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "7", VideoAdsCallBack);
                break;
            case "PayCoinsBut":
                {


                    // The check is strictly less-than. With a cost of 50, a balance of 50 is
                    // enough and leaves 0. A balance of 49 opens NoCoinsScreen on
                    // PopUpScreenManager2 and leaves this popup open.
                    if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins < mCostForExtraSuffle)
                    {
                        LoadNewScreen(null, "NoCoinsScreen", UIHandler.Instance.PopUpScreenManager2);
                    }
                    else
                    {
                        // Coins are taken before the shuffle is granted and the popup closes.
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins -= mCostForExtraSuffle;
                        UIHandler.Instance._QuickPlayUIManagerRef.OnInstantShuffle();
                        OnBackButtonAction();

                    }
                    break;
                }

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
        GameManager._instance._IsPopUpActivated = false;
        UIHandler.Instance.MainScreenManager.EnableInput();
        LoadNewScreen(transform.name, null, _ScreenManager);
    }

    private void VideoAdsCallBack(eEXTERNAL_REQ_TYPE pReqType, string pData, string pResponse)
    {
        // Responses for other request types are ignored. Only the exact response "true" grants the
        // shuffle, and any other response leaves the popup open.
        if (pReqType != eEXTERNAL_REQ_TYPE.Show_Video_Ads)
            return;
        if (pResponse.Equals("true"))
        {
            UIHandler.Instance._QuickPlayUIManagerRef.OnInstantShuffle();
            OnBackButtonAction();
        }
    }

    void OnDestroy()
    {
        Time.timeScale = 0.8f;
    }
}
