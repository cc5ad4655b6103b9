// Stand-in for ExternalInterfaceHandler, the game's bridge to the phone's native SDKs (ads, in-app
// purchase, analytics, Google Play sign-in, leaderboard and achievements, share, notifications and
// quit). None of those services exists here and none is rebuilt: each request is written to the log
// as a device log would show it, and a callback, where one is given, is answered at once, inside
// SendRequest, with the request's data as requestedId. Purchases answer unpaid, video ads and offer
// walls answer that no ad was shown, sign-in is refused; the other requests answer "true".
// The host puts one on a GameObject in every scene; Instance is set when it wakes.
using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
    ApplicationQuit,
    GetChips,
    GetInAppData,
    GoogleAnalyticsEvent,
    GoogleAnalyticsScreen,
    Hide_Banner_Ads,
    InAppConsumable,
    InAppNonConsumable,
    InitExternalSDK,
    Initialize,
    MicStatus,
    MoreGames,
    Send_Achievement,
    Send_Score,
    ShareScore,
    ShowOfferWall,
    Show_Achievement,
    Show_Banner_Top_Ads,
    Show_FullScreen_Ads,
    Show_Score,
    Show_Video_Ads,
    SignIn,
    SignOut
}

public enum eEXTERNAL_Build_Type
{
    Free,
    Premium,
    Custom,
    CustomWithQuit
}

public enum eEXTERNAL_BackGround_FullAds
{
    Activate,
    Deactivate
}

public enum NotificationExecuteMode
{
    Inexact
}

public class ExternalInterfaceHandler : MonoBehaviour
{
    public delegate void ReceivedCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus);

    public static ExternalInterfaceHandler Instance;

    public eEXTERNAL_Build_Type BuildType = eEXTERNAL_Build_Type.Free;
    public eEXTERNAL_BackGround_FullAds ExternalBackGroundAds;

    private bool mbIsMicOn;

    public bool IsMicOn
    {
        get { return mbIsMicOn; }
    }

    // Sign-in is always refused.
    public bool IsUserSignedIn
    {
        get { return false; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void SendRequest(eEXTERNAL_REQ_TYPE pReqType, string pData)
    {
        SendRequest(pReqType, pData, null);
    }

    // A test may override it to answer a request later, as an ad that runs for a while does.
    public virtual void SendRequest(eEXTERNAL_REQ_TYPE pReqType, string pData, ReceivedCallBack pCallBack)
    {
        string lStatus = "true";
        switch (pReqType)
        {
            case eEXTERNAL_REQ_TYPE.InAppConsumable:
            case eEXTERNAL_REQ_TYPE.InAppNonConsumable:
                lStatus = GetPurchaseStatus(pReqType, pData);
                break;
            case eEXTERNAL_REQ_TYPE.Show_Video_Ads:
            case eEXTERNAL_REQ_TYPE.ShowOfferWall:
            case eEXTERNAL_REQ_TYPE.SignIn:
                lStatus = "false";
                break;
            case eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads:
                if (!IsAdsDisplayAllowed(pReqType))
                    lStatus = "false";
                break;
            case eEXTERNAL_REQ_TYPE.MicStatus:
                mbIsMicOn = pData == "1";
                break;
        }
        Debug.Log("ExternalInterfaceHandler: " + pReqType + " \"" + pData + "\" -> " + lStatus);

        if (pReqType == eEXTERNAL_REQ_TYPE.ApplicationQuit)
            Application.Quit();
        if (pCallBack != null)
            pCallBack(pReqType, pData, lStatus);
    }

    public void CancelNotification(int pId)
    {
        Debug.Log("ExternalInterfaceHandler: CancelNotification " + pId);
    }

    public void CaptureScreenShot()
    {
        Debug.Log("ExternalInterfaceHandler: CaptureScreenShot");
    }

    public void SendNotification(int pId, int pDelaySeconds, string pTitle, string pMessage, Color32 pColor)
    {
        Debug.Log("ExternalInterfaceHandler: SendNotification " + pId + " in " + pDelaySeconds + " s \"" + pTitle + "\" \"" + pMessage + "\"");
    }

    public void SendNotification(int pId, int pDelaySeconds, string pTitle, string pMessage, Color32 pColor, bool pSound, bool pVibrate, bool pLights, string pBigIcon, NotificationExecuteMode pExecuteMode)
    {
        SendNotification(pId, pDelaySeconds, pTitle, pMessage, pColor);
    }

    // The store's answer to a purchase: never paid here ("false"); a test may override it.
    protected virtual string GetPurchaseStatus(eEXTERNAL_REQ_TYPE pReqType, string pProductId)
    {
        return "false";
    }

    // A full-screen ad asks the scene's AdsHandler, where there is one, whether one may show now.
    private bool IsAdsDisplayAllowed(eEXTERNAL_REQ_TYPE pReqType)
    {
        Object[] lAdsHandlers = FindObjectsOfType(typeof(AdsHandler));
        return lAdsHandlers.Length == 0 || ((AdsHandler)lAdsHandlers[0]).IsAdsDisplayAllowed(pReqType);
    }
}
