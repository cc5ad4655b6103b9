/*
 * Runs the rebuttal tab of the shop. Rebuttals can be bought with coins, earned from a rewarded
 * video or the offer wall, or bought as in-app packs. Every successful path raises
 * PlayerRebuttalCount on the shared profile and refreshes the count label. Coin purchases are
 * checked and charged here; the other paths go through ExternalInterfaceHandler and take effect in
 * callbacks that require a "true" status.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopRebuttalUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private int[] _RebuttalPurchaseCost;
    [SerializeField]
    private Text _RebuttalCount;
    [SerializeField]
    private Button mVideoAdsRebuttalButton;


    /// <summary>
    /// Hidden, together with _ExtraSecond, in Custom and CustomWithQuit builds.
    /// </summary>
    public GameObject _ExtraButton;
    public GameObject _ExtraSecond;

    private void Awake()
    {
        // Registers this panel on GameManager.
        GameManager._instance._RefShopRebuttalUIManager = this;
        mVideoAdsRebuttalButton.gameObject.SetActive(true);
        Custom();
    }
    /// <summary>
    /// Free and Premium builds keep both extra objects; Custom and CustomWithQuit hide them.
    /// </summary>
    void Custom()
    {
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
            default:
                break;
        }
    }
    void Start()
    {
        BeginEntry();
        ActionCompleteCallBack += new ActionComplete(OnExitAnimationCompeted);
        // Tab 2 matches the rebuttal case in ShopScreenUIManager.InitilizeData.
        UIHandler.Instance.SelectedShopTabID = 2;
        UpdateRebuttalText();
    }
    /// <summary>
    /// The click sound plays for any press, even a name with no case. Purchase1 and Purchase2 pay
    /// with coins; Purchase3 and Purchase4 request in-app products "9" and "10".
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1);
        switch (pItem.name)
        {
            case "VideoAdsRebuttal":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "4", VideoAdsCallBack);
                break;
            case "OfferWallRebuttal":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall, "3", OfferWallCallBack);
                break;
            case "Purchase1":
                MakeRebuttalPurchase(1);
                break;
            case "Purchase2":
                MakeRebuttalPurchase(2);
                break;
            case "Purchase3":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "9",InAppPurchase);
                break;
            case "Purchase4":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, "10", InAppPurchase);
                break;
        }
    }
    /// <summary>
    /// On success the purchase adds rebuttals: id 3 adds 5, and any other id adds its own value, so
    /// Purchase2 gives 2 rebuttals for the price in entry 1. Both outcomes send an analytics event
    /// such as "Shop_Rebuttle 2_Purchased" or "Shop_Rebuttle 2_Failed".
    /// </summary>
    void MakeRebuttalPurchase(int pPurchaseID)
    {
        PlayerProfilerHandler mPlayerProfile = GameManager._instance._PlayerProfilerHandlerRef;
        // The test is >=, so an exact balance is enough: 100 coins buys a 100-coin item and leaves
        // 0.
        if (mPlayerProfile.PlayerTotalCoins >= _RebuttalPurchaseCost[pPurchaseID - 1])
        {
            mPlayerProfile.PlayerTotalCoins -= _RebuttalPurchaseCost[pPurchaseID - 1];
            if (pPurchaseID.Equals(3))
            {
                mPlayerProfile.PlayerRebuttalCount += 5;
            }
            else {
                mPlayerProfile.PlayerRebuttalCount += pPurchaseID;
            }
            
            UIHandler.Instance._ShopScreenRef.UpdateCoinsText();
            UpdateRebuttalText();
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Shop_Rebuttle " + pPurchaseID + "_Purchased", null);
            SoundManager.Instance.PlaySFX("Purchase Succesful",1f);
        }
        else {
            // Records ShopReButtalOutOfCoins as the sub-screen source before opening
            // OutOfCoinsScreen in the second popup manager.
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.ShopReButtalOutOfCoins;
            LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Shop_Rebuttle " + pPurchaseID + "_Failed", null);
        }
    }
    /// <summary>
    /// Expects "true_&lt;count&gt;". For request "3" the count is added, e.g. "true_5" adds 5
    /// rebuttals, with no coin animation.
    /// </summary>
    void OfferWallCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        
        string[] temp = receivedStatus.Split('_');
        if (reqType == eEXTERNAL_REQ_TYPE.ShowOfferWall)
        {
            if (temp[0] == "true")
            {
                switch (requestedId)
                {
                    case "3":
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += int.Parse(temp[1]);
                        UpdateRebuttalText();
                        SoundManager.Instance.PlaySFX("Purchase Succesful", 1f);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Each successful video adds one rebuttal.
    /// </summary>
    void VideoAdsCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType == eEXTERNAL_REQ_TYPE.Show_Video_Ads)
        {
            if (receivedStatus == "true")
            {
                GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += 1;
                UpdateRebuttalText();
                SoundManager.Instance.PlaySFX("Purchase Succesful", 1f);
            }
        }
    }
    /// <summary>
    /// Product "9" adds 50 rebuttals and "10" adds 150. Any other id with a "true" status still
    /// plays the sound and refreshes the label.
    /// </summary>
    void InAppPurchase(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType == eEXTERNAL_REQ_TYPE.InAppConsumable)
        {
            if (receivedStatus == "true")
            {
                switch (requestedId)
                {

                    case "9":
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += 50;
                        break;
                    case "10":
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += 150;
                        break;
                }

                SoundManager.Instance.PlaySFX("Purchase Succesful", 1f);
                UpdateRebuttalText();
            }
        }
    }
    /// <summary>
    /// Clears the block that ShopScreenUIManager places on tab and back presses during a panel
    /// change.
    /// </summary>
    void OnExitAnimationCompeted()
    {
        ActionCompleteCallBack -= new ActionComplete(OnExitAnimationCompeted);
        UIHandler.Instance.IsShopSubScreenTransitionCompleted = true;
    }
    public void UpdateRebuttalText()
    {
        // Shown as, e.g., "REBUTTAL COUNT : 12".
        _RebuttalCount.text = "REBUTTAL COUNT : " + GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount;
    }
}
