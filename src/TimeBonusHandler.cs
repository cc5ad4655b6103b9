/*
 * Runs a chain of timed bonuses kept in PlayerPrefs: a claim stamps the current time and marks the
 * next slot as waiting, and a half-second polling coroutine unlocks it once BonusTime seconds have
 * passed. Statuses are saved as JSON on claim, pause and quit. A missing claim time, or one older
 * than twice BonusTime, resets the chain to slot 0 available and the rest locked.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using CJSON;

/// <summary>
/// One slot in the chain; the handler reads and writes only BonusStatus.
/// </summary>
[Serializable]
public class DailyBonus
{
    public string Day;
    public int BonusValue;
    public DailyBonusStatus BonusStatus;
}

public class TimedBonusHandler : MonoBehaviour
{
    [SerializeField]
    protected DailyBonus[] _DailyBonus;    
    [SerializeField]
    protected int BonusTime;    
    [SerializeField]
    protected float RemainingTimeToUnlock;   
    protected TimeSpan timeSpan;
    protected string timeText;
    private string strLastSavedDate;

    protected void Init()
    {
        GetData(false);
        CheckBonusEligibility();        
        
        StartCoroutine(UpdateUI());
    }

    /// <summary>
    /// Refreshes the countdown every half second, then starts a fresh copy of itself to keep
    /// polling.
    /// </summary>
    protected virtual IEnumerator UpdateUI()
    {
        yield return new WaitForSeconds(0.5f);
        DailyBonusStatus status;
        for (int i = 0; i < _DailyBonus.Length; i++)
        {
            status = _DailyBonus[i].BonusStatus;
            switch (status)
            {
                case DailyBonusStatus.Available:
                    // Elapsed seconds go negative only if the clock is behind the stored claim
                    // time; then, e.g., 3600 + (-600) leaves 3000 s.
                    float value = CheckBonusEligibility();
                    if (value < 0)
                    {
                        RemainingTimeToUnlock = BonusTime + value;
                        timeSpan = TimeSpan.FromSeconds((int)RemainingTimeToUnlock);
                        timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    }
                    break;
                case DailyBonusStatus.Claimed:
                    break;
                case DailyBonusStatus.NextToUnlLock:
                    // E.g. BonusTime 3600 with 3000 s elapsed leaves 600 s, shown as 00:10:00; at
                    // zero or below, the slot turns Available.
                    RemainingTimeToUnlock = BonusTime - CheckBonusEligibility();
                    timeSpan = TimeSpan.FromSeconds((int)RemainingTimeToUnlock);
                    timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    if (RemainingTimeToUnlock <= 0f)
                        _DailyBonus[i].BonusStatus = DailyBonusStatus.Available;
                    break;
                case DailyBonusStatus.Locked:
                    break;
            }
        }
        StartCoroutine(UpdateUI());
    }

    /// <summary>
    /// Claims each Available slot and returns "true_" plus the last claimed index, or "false_1" if
    /// none was available.
    /// </summary>
    public string OnClaim()
    {
        string val = "false_1";
        DailyBonusStatus status;
        for (int i = 0; i < _DailyBonus.Length; i++)
        {
            status = _DailyBonus[i].BonusStatus;
            if (status != DailyBonusStatus.Available)
                continue;

            PlayerPrefs.SetString("DailyBonusLastActivateDate",Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
            val = "true_" + i;
            _DailyBonus[i].BonusStatus = DailyBonusStatus.Claimed;
            // On the last slot the index stays i, so that slot goes straight from Claimed to
            // NextToUnlLock.
            var nextToLockIndx = ((i + 1) >= _DailyBonus.Length) ? i : (i + 1);
            _DailyBonus[nextToLockIndx].BonusStatus = DailyBonusStatus.NextToUnlLock;

            CheckBonusEligibility();
            SaveData();
        }
        return val;
    }

    /// <summary>
    /// Returns whole seconds since the last claim while under 2 * BonusTime, e.g. 5000 with
    /// BonusTime 3600. Past that, or with no stored time, it resets the statuses and returns 0;
    /// exactly 2 * BonusTime returns 0 without a reset.
    /// </summary>
    public int CheckBonusEligibility()
    {
        strLastSavedDate = PlayerPrefs.GetString("DailyBonusLastActivateDate");

        if (strLastSavedDate.Equals(string.Empty))
        {
            GetData(true);
            return 0;
        }

        DateTime oldDate = Convert.ToDateTime(strLastSavedDate, CultureInfo.InvariantCulture);
        DateTime newDate = System.DateTime.Now;

        TimeSpan span = newDate.Subtract(oldDate);
        
        if ((int)span.TotalSeconds < 2 * BonusTime)
        {
            return (int)span.TotalSeconds;
        }
        else if((int)span.TotalSeconds > 2 * BonusTime)            
        {
            PlayerPrefs.SetString("DailyBonusLastActivateDate", string.Empty);
            PlayerPrefs.Save();

            GetData(true);
            return 0;
        }        
        return 0;
    }

    private void SaveData()
    {
        // Saves a JSON array of {"Status": n} objects in slot order, which GetData reads back by
        // index.
        JSONObject jsonData = new JSONObject();
        JSONObject newObj = new JSONObject();

        for (int i = 0; i < _DailyBonus.Length; i++)
        {
            newObj = new JSONObject();
            newObj.AddField("Status", (int)_DailyBonus[i].BonusStatus);
            jsonData.Add(newObj);            
        }
        PlayerPrefs.SetString("DailyBonusStatus", jsonData.print());

        PlayerPrefs.Save();


    }

    private void GetData(bool pIsDefaultDataRequired = false)
    {
        
        if (!pIsDefaultDataRequired)
        {
            string savedDataVal = PlayerPrefs.GetString("DailyBonusStatus");
            if (savedDataVal.Equals(string.Empty))
                return;//if it has no data then exit
            JSONObject jsonData = new JSONObject(savedDataVal);
            // Entries map to slots by index, so the saved array must not outnumber _DailyBonus.
            for (int i = 0; i < jsonData.list.Count; i++)
            {
                _DailyBonus[i].BonusStatus = (DailyBonusStatus)(int)(jsonData[i].GetField("Status").n);
            }
        }
        else
        {
            for (int i = 0; i < _DailyBonus.Length; i++)
            {
                if (i == 0)
                    _DailyBonus[i].BonusStatus = DailyBonusStatus.Available;
                else
                    _DailyBonus[i].BonusStatus = DailyBonusStatus.Locked;
            }
        }
    }

    private void OnApplicationQuit()
    {
        SaveData();
    }

    private void OnApplicationPause(bool pIsPause)
    {
        if(pIsPause)
        SaveData();
    }
}
