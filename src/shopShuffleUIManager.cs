/*
 * Runs the shuffle shop panel: clicks are routed by item name either to coin purchases handled
 * here or to requests sent through ExternalInterfaceHandler for a video ad, the offer wall or an
 * in-app purchase, each with a callback. Every path that grants shuffles adds to the profile's
 * PlayerShuffleCount and then calls UpdateShuffleText, which refreshes the label and mirrors the
 * count into PlayerPrefs. Awake registers this panel with GameManager, and the text is refreshed
 * again on enable and in Start so it matches the profile whenever shown. In Custom and
 * CustomWithQuit builds two extra buttons are hidden.
 */
using UnityEngine;
using UnityEngine.UI;



public class shopShuffleUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private int[] _ShufflePurchaseCost;

    [SerializeField]
    private Text _ShuffleCount;

    [SerializeField]
    private Button mVideoAdsShuffleButton;

    public GameObject _ExtraButton, _ExtraSecond;

    void Awake()
    {
        GameManager._instance._RefshopShuffleUIManager = this;
        // The video-ad button is forced visible on every Awake.
        mVideoAdsShuffleButton.gameObject.SetActive(true);
        UpdateShuffleText();

    }

    private void OnEnable()
    {
        UpdateShuffleText();
    }


    // Use this for initialization
    void Start()
    {
        BeginEntry();
        UIHandler.Instance.SelectedShopTabID = 1;

        // The handler removes itself after one call, then marks the shop sub-screen transition
        // complete.
        ActionCompleteCallBack += OnExitAnimationCompeted;
        UpdateShuffleText();

        Custom();

    }

    private void Custom()
    {
        // Free and Premium builds leave both extra buttons as set in the scene.
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                _ExtraButton.SetActive(false);
                _ExtraSecond.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _ExtraButton.SetActive(false);
                _ExtraSecond.SetActive(false);
                break;
        }
    }

    /// <summary> used to handle on item click events </summary>
    /// <param name="pItem">item to perform the action</param>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        switch (pItem.name)
        {
            case ("VideoAdsShuffle"):

                // The callbacks switch on requestedId against these same strings ("2", "7", "8").
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "3", VideoAdsCallBack);
                break;
            case ("OfferWallShuffle"):
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall, "2", OfferWallCallBack);
                break;
            case ("Purchase1"):
                MakeShufflePurchase(1);
                break;
            case ("Purchase2"):
                MakeShufflePurchase(2);
                break;
            case ("Purchase3"):
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "7", InAppPurchase);
                break;
            case ("Purchase4"):
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "8", InAppPurchase);
                break;

            default:
                break;
        }
    }


    #region -------> ( OnShuffleSelected ) :

    /// <summary> used to handle shuffle selection events </summary>
    /// <param name="pPurchaseID">Purchase ID (1/2/3)</param>
    void MakeShufflePurchase(int pPurchaseID)
    {
        PlayerProfilerHandler Profiler = GameManager._instance._PlayerProfilerHandlerRef;

        // IDs are 1-based: ID 1 checks and spends _ShufflePurchaseCost[0] and adds one shuffle, ID
        // 2 uses [1] and adds two, and ID 3 adds five; the array must be at least as long as the
        // largest ID used.
        if (Profiler.PlayerTotalCoins >= _ShufflePurchaseCost[pPurchaseID - 1])
        {
            Profiler.PlayerTotalCoins -= _ShufflePurchaseCost[pPurchaseID - 1];

            if (pPurchaseID.Equals(3))
                Profiler.PlayerShuffleCount += 5;
            else
                Profiler.PlayerShuffleCount += pPurchaseID;

            UIHandler.Instance._ShopScreenRef.UpdateCoinsText();
            UpdateShuffleText();
            // sound
            SoundManager.Instance.PlaySFX("Purchase Succesful");
            // Analytics
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, ("Shop_Shuffle " + pPurchaseID + "_Purchased"));
        }
        else
        {
            // Set before the popup loads so the out-of-coins screen can read that a shuffle
            // purchase opened it.
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.ShopShuffleOutOfCoins;
            LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);

            // Analytics
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, ("Shop_Shuffle " + pPurchaseID + "_Failed"));
        }
    }



    void OfferWallCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        // receivedStatus is read as "true_N": e.g. "true_25" splits into "true" and "25" and adds
        // 25 shuffles; int.Parse throws if the second part is not a number.
        string[] _split = receivedStatus.Split('_');
        if (reqType != eEXTERNAL_REQ_TYPE.ShowOfferWall) return;
        if (_split[0] == "true")
        {
            switch (requestedId)
            {
                case ("2"):
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += int.Parse(_split[1]);
                    UpdateShuffleText();
                    SoundManager.Instance.PlaySFX("Purchase Succesful");
                    break;
            }
        }
    }
    void VideoAdsCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType != eEXTERNAL_REQ_TYPE.Show_Video_Ads) return;
        // A completed video ad grants exactly one shuffle; any other status does nothing.
        if (receivedStatus == "true")
        {
            GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += 1;
            UpdateShuffleText();
            SoundManager.Instance.PlaySFX("Purchase Succesful");
        }
    }

    void InAppPurchase(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType != eEXTERNAL_REQ_TYPE.InAppConsumable) return;
        if (receivedStatus == "true")
        {
            // Id "7" grants 50 and "8" grants 150; an unknown id with status "true" still plays
            // the sound and refreshes the text but adds nothing.
            switch (requestedId)
            {
                case ("7"):
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += 50;
                    break;
                case ("8"):
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += 150;
                    break;
            }
            SoundManager.Instance.PlaySFX("Purchase Succesful");
            UpdateShuffleText();
        }
    }

    #endregion

    /// <summary> used to handle exit animation completion events </summary>
    void OnExitAnimationCompeted()
    {
        ActionCompleteCallBack -= OnExitAnimationCompeted;
        UIHandler.Instance.IsShopSubScreenTransitionCompleted = true;
    }

    public void UpdateShuffleText()
    {
        _ShuffleCount.text = "SHUFFLE COUNT : " + GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount;

        // Each refresh also saves the count under the PlayerPrefs key JShufflCount, so calling
        // this after every change keeps the stored value current.
        PlayerPrefs.SetInt("JShufflCount", GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
