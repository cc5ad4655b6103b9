/*
 * Shows a row of daily bonus cards and lets the player claim the current one. BonousDetails holds
 * the widgets for one day, and BeerPongDailyBonusHandler pairs each one with the inherited
 * _DailyBonus entry at the same index. OnButtonClick asks the base class to claim, credits the
 * coins, plays a staggered coin animation and schedules a notification for the following day.
 * UpdateUI repaints every card about every 0.01 s from each entry's status and the time returned
 * by CheckBonusEligibility.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Inspector references for one day's card; the list order has to match _DailyBonus, since both are
/// read with the same index.
/// </summary>
[System.Serializable]
public class BonousDetails
{
    public Image _RewardsButtons;
    public Text RemainingTimeText;
    public Text TimeStatus;
    public Text ClaimStatus;
    public Text RewardText;
    public GameObject _Claim;
    public GameObject _Claimed;
    public GameObject CoinForAnimation;
}
public class BeerPongDailyBonusHandler : TimedBonusHandler
{
    public List<BonousDetails> _BonousDetails;
    [SerializeField]
    private Sprite _CollectedDay;
    [SerializeField]
    private Sprite _PresentDay;
    [SerializeField]
    private Sprite _NormalDay;

    [SerializeField]
    private Text _CoinValue;

    [SerializeField]
    private GameObject CoinParent;
    /// <summary>
    /// Index of the day last claimed; InstantiateCoins reads it when each delayed coin spawns.
    /// </summary>
    int _ClaimedId;
    bool IsNotificationSet = false;
    public bool IsClaimed = false;
    // Use this for initialization
    void Awake()
    {
        // Init runs first so that _DailyBonus is filled before the reward labels are written;
        // _BonousDetails needs an entry for each bonus day.
        Init();

        for (int i = 0; i < _DailyBonus.Length; i++)
        {
            _BonousDetails[i].RewardText.text = _DailyBonus[i].BonusValue + "\nCoins";

        }
        _CoinValue.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;

    }

    public void OnButtonClick()
    {
        // The claim result is split on '_': "true" in the first field means success and the second
        // field is the claimed day index, so "true_3" credits day index 3.
        string lDataString = OnClaim();
        string[] lDataArray = lDataString.Split('_');
        if (lDataArray[0].Equals("true"))
        {
            SoundManager.Instance.PlaySFX("Purchase Succesful", 1.0f);
            _ClaimedId=int.Parse(lDataArray[1]);
            // Both the earnings total and the coin balance go up by that day's bonus value.
            GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(_DailyBonus[_ClaimedId].BonusValue);
            GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += _DailyBonus[_ClaimedId].BonusValue;
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Free Gifts_DailyBonous_ClaimedDay" + (_ClaimedId +1));

            _CoinValue.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;

            PlayCoinAnimations();
           
            // The notification targets the next day, or repeats the last day when that day was
            // just claimed. With 7 days, claiming index 2 announces Day 4, and claiming index 6
            // announces Day 7 again.
            int notificationDay = (_ClaimedId + 1 >= _DailyBonus.Length ? _ClaimedId : _ClaimedId + 1);

            int notificationBonus = _DailyBonus[notificationDay].BonusValue;

            ExternalInterfaceHandler.Instance.SendNotification(notificationDay + 1, BonusTime, "Day " + (notificationDay + 1) + " Gift Available!!!", "Claim Free " + notificationBonus + " Coins Now", new Color32(255, 68, 68, 255), true, false, true, string.Empty, NotificationExecuteMode.Inexact);
        }
        else
        {
            SoundManager.Instance.PlaySFX("Error", 1.0f);
        }

    }

    void PlayCoinAnimations()
    {
        // Ten coins spawn 0.08 s apart, the last one after 0.72 s.
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(InstantiateCoins(i * 0.08f));
        }
    }

    /// <summary>
    /// Each clone copies the template's parent, position and scale and is then activated, so the
    /// template itself can stay inactive.
    /// </summary>
    IEnumerator InstantiateCoins(float time)
    {
        yield return new WaitForSeconds(time);
        GameObject go = null;
        GameObject refObj = null;
        refObj = _BonousDetails[_ClaimedId].CoinForAnimation;
        go = GameObject.Instantiate(refObj);
        go.transform.parent = refObj.transform.parent;
        go.transform.position = refObj.transform.position;
        go.transform.localScale = refObj.transform.localScale;
        go.SetActive(true);
    }

    /// <summary>
    /// Redraws every card, then after 0.01 s starts a new copy of itself, so the display keeps
    /// refreshing while this object is active.
    /// </summary>
    protected override IEnumerator UpdateUI()
    {
        for (int i = 0; i < _DailyBonus.Length; i++)
        {
            switch (_DailyBonus[i].BonusStatus)
            {
                case DailyBonusStatus.Available:
                    float lElapsedTime = CheckBonusEligibility();
                    // An available day counts down from 2 * BonusTime minus the elapsed time. With
                    // BonusTime 100 and 130 elapsed, 70 s remain and show as 00:01:10.
                    // TimeSpan.Hours excludes whole days, so this format never shows more than 23
                    // hours.
                    RemainingTimeToUnlock = 2 * BonusTime - lElapsedTime;
                    timeSpan = System.TimeSpan.FromSeconds(RemainingTimeToUnlock);
                    timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours,
                                                    timeSpan.Minutes, timeSpan.Seconds);
                    _BonousDetails[i]._RewardsButtons.sprite = _PresentDay;
                    // Day 0 shows no countdown.
                    if (i != 0)
                    {
                        _BonousDetails[i].TimeStatus.text = "AVAILABLE BY :";
                        _BonousDetails[i].RemainingTimeText.text = "" + timeText;
                    }
                    else
                    {
                        _BonousDetails[i].TimeStatus.text = "";
                        _BonousDetails[i].RemainingTimeText.text = "";
                    }

                    _BonousDetails[i]._RewardsButtons.GetComponent<Button>().interactable = true;
                    _BonousDetails[i]._Claim.SetActive(true);
                    _BonousDetails[i]._Claimed.SetActive(false);
                    _BonousDetails[i].ClaimStatus.text = "";

                    break;

                case DailyBonusStatus.Claimed:
                    _BonousDetails[i]._RewardsButtons.sprite = _CollectedDay;
                    _BonousDetails[i].TimeStatus.text = "";
                    _BonousDetails[i].RemainingTimeText.text = "";
                    _BonousDetails[i]._RewardsButtons.GetComponent<Button>().interactable = false;
                    _BonousDetails[i]._Claim.SetActive(false);
                    _BonousDetails[i]._Claimed.SetActive(true);
                    _BonousDetails[i].ClaimStatus.text = "";

                    break;

                case DailyBonusStatus.NextToUnlLock:
                    // In this case the value from CheckBonusEligibility is used as elapsed time,
                    // and the label shows BonusTime minus it.
                    RemainingTimeToUnlock = CheckBonusEligibility();
                    timeSpan = System.TimeSpan.FromSeconds(BonusTime - RemainingTimeToUnlock);
                    timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours,
                                                    timeSpan.Minutes, timeSpan.Seconds);
                    if (_DailyBonus[i].BonusStatus != DailyBonusStatus.Locked)
                    {
                        // Once elapsed time passes BonusTime, the entry itself is switched to
                        // Available, so the next redraw renders it through the Available case.
                        if (RemainingTimeToUnlock > BonusTime)
                        {
                            _DailyBonus[i].BonusStatus = DailyBonusStatus.Available;
                            _BonousDetails[i]._RewardsButtons.sprite = _NormalDay;
                            _BonousDetails[i].TimeStatus.text = "";
                            _BonousDetails[i].ClaimStatus.text = "";
                            _BonousDetails[i].RemainingTimeText.text = "";
                            _BonousDetails[i]._RewardsButtons.GetComponent<Button>().interactable = true;
                            _BonousDetails[i]._Claim.SetActive(true);
                        }
                        else
                        {
                            _BonousDetails[i]._RewardsButtons.sprite = _NormalDay;
                            _BonousDetails[i].TimeStatus.text = "AVAILABLE IN :";
                            _BonousDetails[i].ClaimStatus.text = "LOCKED";
                            // Uses the TimeSpan's default text instead of the hh:mm:ss format used
                            // in the Available case.
                            _BonousDetails[i].RemainingTimeText.text = "" + timeSpan;
                            _BonousDetails[i]._RewardsButtons.GetComponent<Button>().interactable = false;
                            _BonousDetails[i]._Claim.SetActive(false);
                        }

                    }


                    break;
                // Locked days show only the LOCKED label, with neither the claim nor the claimed
                // marker visible.
                case DailyBonusStatus.Locked:
                    _BonousDetails[i]._RewardsButtons.sprite = _NormalDay;
                    _BonousDetails[i].RemainingTimeText.text = "";
                    _BonousDetails[i].TimeStatus.text = "";
                    _BonousDetails[i].ClaimStatus.text = "LOCKED";
                    _BonousDetails[i]._Claim.SetActive(false);
                    _BonousDetails[i]._Claimed.SetActive(false);

                    break;
                default:
                    break;
            }
        }
        yield return new WaitForSeconds(0.01f);
        StartCoroutine(UpdateUI());

    }
}
