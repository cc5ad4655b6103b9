/*
 * Runs the coin shop panel. On start it fills the price and coin-amount labels from inspector
 * arrays. A button press sends an in-app purchase, offer wall or rewarded video request through
 * ExternalInterfaceHandler, together with a callback. Each callback checks the request type and a
 * "true" status, then adds coins to the player profile, refreshes the shop screen's coin label and
 * launches a burst of animated coins from the image for that reward source. Button names double as
 * product ids: a button named "3" requests product "3", and on success it grants _Coins[2].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class ShopCoinUiManager : GuiItemsManagerExtended
{
    /// <summary>
    /// Start indexes this array and _CoinsTexts by position in _Costs, so both must be at least as
    /// long as _Costs.
    /// </summary>
    [SerializeField]
    private Text[] _CostTexts;
    [SerializeField]
    private Text[] _CoinsTexts;
    /// <summary>
    /// Prices shown on the labels; Start loops over this array's length.
    /// </summary>
    [SerializeField]
    private float[] _Costs;
    /// <summary>
    /// Coin amounts per pack. InAppPurchase reads entries 0 to 5 for product ids "1" to "6", so the
    /// array needs at least six entries.
    /// </summary>
    [SerializeField]
    private int[] _Coins;
    /// <summary>
    /// Parsed from the pressed item's name. It stays 0 when the name is not a number, and
    /// CoinsPurchaseActions treats 0 as no purchase.
    /// </summary>
    private int SelectedButtonId;
    [SerializeField]
    private Button mMoreCoinsButton;
    [SerializeField]
    private Button mVideoAdsButton;
    [SerializeField]
    private Image mVideoAdsCoinAnimPos;
    [SerializeField]
    private Image mOfferWallCoinAnimPos;
    /// <summary>
    /// Start points for the coin burst, one for each product id from "1" to "6".
    /// </summary>
    [SerializeField]
    private Image mInapp1CoinAnimPos;
    [SerializeField]
    private Image mInapp2CoinAnimPos;
    [SerializeField]
    private Image mInapp3CoinAnimPos;
    [SerializeField]
    private Image mInapp4CoinAnimPos;
    [SerializeField]
    private Image mInapp5CoinAnimPos;
    [SerializeField]
    private Image mInapp6CoinAnimPos;
    [SerializeField]
    private Image mInternetFailureImage;
    [SerializeField]
    private GameObject mAnimatedCoinObj;


    /// <summary>
    /// PlayerPrefs keys read by GetInappData; entry i fills _CostTexts[i].
    /// </summary>
    [SerializeField]
    private string[] InAppDataIds;

    /// <summary>
    /// Only written to the log, in the product "1" branch.
    /// </summary>
    public float  JCoinsValue;
    private void Awake()
    { 
        // Registers this panel on GameManager so other code can reach it.
        GameManager._instance._RefShopCoinUiManager = this;
        mVideoAdsButton.gameObject.SetActive(true);
         mInternetFailureImage.gameObject.SetActive(false);
        // Stays true while this panel exists; OnDestroy sets it back to false.
        Application.runInBackground = true;
        
    }
    void Start()
    {
        
        BeginEntry();
        for (int i = 0; i < _Costs.Length; i++)
        {
            // The price is a dollar sign plus the float's text, e.g. 0.99 becomes "$0.99".
            _CostTexts[i].text = "$" + _Costs[i];
            _CoinsTexts[i].text = _Coins[i].ToString() + " Coins";
        }
        // OnExitAnimationCompeted removes itself when it runs, so it fires once per subscription.
        ActionCompleteCallBack += new ActionComplete(OnExitAnimationCompeted);
        // Tab 4 is the coin case in ShopScreenUIManager.InitilizeData, so reopening the shop
        // returns to this panel.
        UIHandler.Instance.SelectedShopTabID = 4;
    }
    /// <summary>
    /// Handles a GetInAppData result. A "true" status replaces the price labels with strings stored
    /// in PlayerPrefs under InAppDataIds. Any other status shows the internet-failure image.
    /// Sub-main screen input is re-enabled in both cases.
    /// </summary>
    void GetInappData(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        UIHandler.Instance.SubMainScreenManager.EnableInput();
        if(reqType == eEXTERNAL_REQ_TYPE.GetInAppData)
        {
            if(receivedStatus == "true")
            {
                _ScreenManager.EnableInput();
                for (int i = 0; i < InAppDataIds.Length; i++)
                {
                    _CostTexts[i].text = PlayerPrefs.GetString(InAppDataIds[i]);
                }
               
            }
            else
            {
                mInternetFailureImage.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Presses are ignored while the panel animates. The offer wall and video buttons parse to 0,
    /// so CoinsPurchaseActions returns at once and only their own request is sent.
    /// </summary>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        // TryParse writes 0 on failure, which is the "no purchase" value.
        int.TryParse(pItem.name, out SelectedButtonId);
        CoinsPurchaseActions(SelectedButtonId);
        if (pItem.name.Equals("OfferWallCoins"))
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall, "1", OfferWallCallBack);
        }
        else if (pItem.name.Equals("VideoAdsCoins"))
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "5", VideoAdsCallBack);
        }
    }
    /// <summary>
    /// Tests the field rather than the parameter; both hold the same value when called from
    /// OnSelectedEvent. The id is sent as text, e.g. 4 becomes "4", which InAppPurchase later
    /// matches.
    /// </summary>
    void CoinsPurchaseActions(int pSelectedId)
    {
        if (SelectedButtonId == 0) return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppConsumable, pSelectedId + "", InAppPurchase);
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
    /// <summary>
    /// The status has the form "true_&lt;amount&gt;". For request id "1", the amount is added to
    /// both lifetime earnings and the coin balance, e.g. "true_250" grants 250 coins.
    /// </summary>
    void OfferWallCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        // Input is re-enabled before any check, so the panel unlocks whatever the outcome.
        _ScreenManager.EnableInput();
        string[] temp = receivedStatus.Split('_');
        if (reqType == eEXTERNAL_REQ_TYPE.ShowOfferWall)
        {
            if (temp[0].Equals("true"))
            {
                switch (requestedId)
                {

                    case "1":

                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(int.Parse(temp[1]));
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += int.Parse(temp[1]);
                        UIHandler.Instance._ShopScreenRef.UpdateCoinsText();
                        PlayCoinAnimations(mOfferWallCoinAnimPos.transform.position);
                        SoundManager.Instance.PlaySFX("Purchase Succesful", 1f);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// A successful video grants a fixed 500 coins. They count toward both earnings and balance,
    /// and the burst starts at the video image.
    /// </summary>
    void VideoAdsCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
       
        if (reqType == eEXTERNAL_REQ_TYPE.Show_Video_Ads)
        {
            if (receivedStatus.Equals("true"))
            {
                
                GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(500);
                GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += 500;
                UIHandler.Instance._ShopScreenRef.UpdateCoinsText();
  
                PlayCoinAnimations(mVideoAdsCoinAnimPos.transform.position);
                SoundManager.Instance.PlaySFX("Purchase Succesful", 1f);
            }
        }
    }
    /// <summary>
    /// Maps product ids "1" to "6" to _Coins[0] to _Coins[5] and to the matching start images. The
    /// sound and the label refresh run for any "true" status, even for an id with no case.
    /// </summary>
    void InAppPurchase(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        if (reqType == eEXTERNAL_REQ_TYPE.InAppConsumable)
        {
            if (receivedStatus == "true")
            {
                switch (requestedId)
                {

                    case "1":
                    
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[0]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[0];
                        Debug.Log("JCoinsValue"+ JCoinsValue);
                        PlayCoinAnimations(mInapp1CoinAnimPos.transform.position);
                        break;
                    case "2":
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[1]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[1];
                        PlayCoinAnimations(mInapp2CoinAnimPos.transform.position);
                        break;
                    case "3":
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[2]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[2];
                        PlayCoinAnimations(mInapp3CoinAnimPos.transform.position);
                        break;
                    case "4":
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[3]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[3];
                        PlayCoinAnimations(mInapp4CoinAnimPos.transform.position);
                        break;
                    case "5":
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[4]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[4];
                        PlayCoinAnimations(mInapp5CoinAnimPos.transform.position);
                        break;
                    case "6":
                        GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_Coins[5]);
                        GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _Coins[5];
                        PlayCoinAnimations(mInapp6CoinAnimPos.transform.position);
                        break;
                }
                SoundManager.Instance.PlaySFX("Purchase Succesful", 1);
                UIHandler.Instance._ShopScreenRef.UpdateCoinsText();
            }

        }
    }
    void PlayCoinAnimations(Vector3 pStartPos)
    {
        // Ten coroutines with delays 0, 0.08, … 0.72 seconds, so the coins appear one after
        // another in under a second.
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(InstantiateAnimatedCoins(pStartPos,i * 0.08f));
        }
    }
    /// <summary>
    /// After the delay, clones the template coin and aims it at the shop screen's coin target
    /// image. The clone is placed under the template's grandparent and then activated; the template
    /// itself is not changed.
    /// </summary>
    IEnumerator InstantiateAnimatedCoins(Vector3 pStartPos,float time)
    {
        yield return new WaitForSeconds(time);
        GameObject go = null;
        go = Instantiate(mAnimatedCoinObj);
        go.GetComponent<CoinAnimatios>()._Target = UIHandler.Instance._ShopScreenRef._CoinAnimTargetImage.gameObject;
        go.transform.parent = mAnimatedCoinObj.transform.parent.parent;
        go.transform.position = pStartPos;
        // Assigning transform.parent keeps the world scale, so the template's local scale is
        // copied again afterwards.
        go.transform.localScale = mAnimatedCoinObj.transform.localScale;
        go.SetActive(true);
    }
    private void OnDestroy()
    {
        Application.runInBackground = false;
    }

    
}
