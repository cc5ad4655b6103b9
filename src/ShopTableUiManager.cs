/*
 * Runs the table shop panel, in which each table's unlock state comes from the profile's string of
 * status characters, indexed in step with the parallel inspector arrays of texts, images and
 * costs. Start registers the singleton, fills the panel from the profile and marks the table in
 * use. Clicks go to TablePurchaseActions, which selects an owned table, spends coins to unlock a
 * new one, or opens the out-of-coins popup. Selecting first restores the previous table to its
 * unlocked look, then marks the new one and writes the choice to the profile, the environment and
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTableUiManager : GuiItemsManagerExtended
{
    public static ShopTableUiManager Instance;
    [SerializeField]
    private Text[] _CostTexts;

    [SerializeField]
    private Text[] _StatusText;

    [SerializeField]
    private Image[] _Tables;

    [SerializeField]
    private Image[] _TablesBGs;

    [SerializeField]
    private Image[] _TableSelectedImgs;

    [SerializeField]
    private Sprite[] _TableSprites;

    [SerializeField]
    private Sprite _SelectedBG;

    [SerializeField]
    private Sprite _SelectedButtonBG;

    [SerializeField]
    private Sprite _UnlockedBG;

    [SerializeField]
    private Sprite _UnlockedButtonBG;

    [SerializeField]
    private Sprite _LoclkedBG;

    [SerializeField]
    private Sprite _LockedButtonBG;

    [SerializeField]
    private GameObject[] _CoinImgs;

    [SerializeField]
    private int[] _TableUnlockCosts;

    public int JTableID;

    private void Start()
    {
        Instance = this;
        BeginEntry();
        // The handler unsubscribes itself, so it fires once per subscription and then flags the
        // shop sub-screen transition as done.
        ActionCompleteCallBack += OnExitAnimationCompeted;

        InitializeData();

        UIHandler.Instance.SelectedShopTabID = 3;
    }

    /// <summary> used to initialize the data with player profile </summary>
    private void InitializeData()
    {
        // map the data with player profile
        PlayerProfilerHandler Profiler = GameManager._instance._PlayerProfilerHandlerRef;

        // One character per table, where '1' means unlocked and any other character counts as
        // locked; the string and every per-table array must be at least as long as _Tables, or
        // indexing throws.
        char[] TablesUnlockStatus = Profiler.GetTblesUnlockedStatus.ToCharArray();

        for (int i = 0; i < _Tables.Length; i++)
        {
            if (TablesUnlockStatus[i].Equals('1'))
            {
                _TablesBGs[i].sprite = _UnlockedBG;
                _CostTexts[i].text = string.Empty;
                _CoinImgs[i].SetActive(false);
                _TableSelectedImgs[i].sprite = _UnlockedButtonBG;
                _StatusText[i].text = "SELECT";
            }
            else
            {
                // Locked tables keep their inspector background and button sprite and only get a
                // cost and the GET label; the empty-string concatenation turns the int into text,
                // e.g. 500 becomes "500".
                _CostTexts[i].text = _TableUnlockCosts[i] + string.Empty;
                _StatusText[i].text = "GET";
            }
            _Tables[i].sprite = _TableSprites[i];
        }

        // Applied after the loop so the SELECTED look of the table in use overrides the SELECT
        // state the loop gave it.
        int pTableUsingIndex = Profiler.UsingTableID;

        _TablesBGs[pTableUsingIndex].sprite = _SelectedBG;
        _TableSelectedImgs[pTableUsingIndex].sprite = _SelectedButtonBG;
        _StatusText[pTableUsingIndex].text = "SELECTED";
    }

    /// <summary> used to handle on item click events </summary>
    /// <param name="pItem">item to perform the action</param>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        SoundManager.Instance.PlaySFX("ButtonClick");

        int _Skin = 0;
        // The clicked item's name is the table index; TryParse leaves 0 for a non-numeric name, so
        // such an item acts on table 0.
        int.TryParse(pItem.name, out _Skin);

        TablePurchaseActions(_Skin);

    }

    #region -------> ( Table Unlock ) :

    /// <summary> used to execute table selected actions </summary>
    /// <param name="pSelectedTableID">table ID</param>
    private void TablePurchaseActions(int pSelectedTableID)
    {
        GameManager Gamemanager = GameManager._instance;

        char[] TablesUnlockStatus = Gamemanager._PlayerProfilerHandlerRef.GetTblesUnlockedStatus.ToCharArray();

        if (TablesUnlockStatus[pSelectedTableID].Equals('1'))
        {
            TableSelectedProperties(pSelectedTableID);
        }
        else if (Gamemanager._PlayerProfilerHandlerRef.PlayerTotalCoins >= _TableUnlockCosts[pSelectedTableID])
        {
            // Coins are taken before the unlock, so TableUnlockProperties refreshes the coin
            // display with the new balance; a bought table ends up showing SELECT, not selected.
            Gamemanager._PlayerProfilerHandlerRef.PlayerTotalCoins -= _TableUnlockCosts[pSelectedTableID];
            TableUnlockProperties(pSelectedTableID);
            // sound
            SoundManager.Instance.PlaySFX("Purchase Succesful");

            // Analytics
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, ("Shop_Table " + (pSelectedTableID + 1) + "_Unlocked"));
        }
        else
        {
            // Set before the popup loads so the out-of-coins screen can read that a table purchase
            // opened it.
            UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.ShopTablePurchaseOutOfCoins;
            LoadNewScreen(transform.name, "OutOfCoinsScreen", UIHandler.Instance.PopUpScreenManager2, _ScreenManager);

            // Analytics
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, ("Shop_Table " + (pSelectedTableID + 1) + "_Failed"));
        }
    }


    /// <summary> used to apply status to the selected colour table </summary>
    /// <param name="pSelectedId">Selected table id</param>
    private void TableSelectedProperties(int pSelectedId)
    {
        JTableID = pSelectedId;
        Debug.Log("pSelectedId" + pSelectedId);
        PlayerProfilerHandler Profiler = GameManager._instance._PlayerProfilerHandlerRef;

        // Must run before UsingTableID changes: it resets the previous table to SELECT and
        // re-marks it unlocked in the profile; clicking the table already in use resets it here
        // and re-marks it SELECTED just below.
        TableUnlockProperties(Profiler.UsingTableID);

        Profiler.UsingTableID = pSelectedId;

        _TablesBGs[pSelectedId].sprite = _SelectedBG;
        _TableSelectedImgs[pSelectedId].sprite = _SelectedButtonBG;
        _StatusText[pSelectedId].text = "SELECTED";

        GameManager._instance._EnvironmentSelectionRef.SetUsingTable(pSelectedId);

        PlayerPrefs.SetInt("UsingTableID", pSelectedId);

        Debug.Log("Table selected" + JTableID);
    }


    // used to unlock the status ( pUnlockedId -> table ID)
    private void TableUnlockProperties(int pUnlockedId)
    {
        Debug.Log("pUnlockedId" + pUnlockedId);

        // Also called for already-owned tables when they are deselected.
        GameManager._instance._PlayerProfilerHandlerRef.UpdateTablesUnlockedStatus(pUnlockedId);

        _TablesBGs[pUnlockedId].sprite = _UnlockedBG;
        _CostTexts[pUnlockedId].text = string.Empty;
        _CoinImgs[pUnlockedId].SetActive(false);
        _TableSelectedImgs[pUnlockedId].sprite = _UnlockedButtonBG;
        _StatusText[pUnlockedId].text = "SELECT";

        UIHandler.Instance._ShopScreenRef.UpdateCoinsText();

        // No '0' left in the status string means every table is owned, which sends the achievement
        // at index 7; this check runs on every call, deselects included.
        bool _CollectionUnlocked = !GameManager._instance._PlayerProfilerHandlerRef.GetTblesUnlockedStatus.Contains("0");
        if (_CollectionUnlocked)
        {
            AchievementHandler.Instance.Achievements[7].SendAchievementData();

        }
    }

    #endregion

    /// <summary> used to handle exit animation completion events </summary>
    void OnExitAnimationCompeted()
    {
        ActionCompleteCallBack -= OnExitAnimationCompeted;
        UIHandler.Instance.IsShopSubScreenTransitionCompleted = true;
    }
}
