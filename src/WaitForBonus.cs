/*
 * Counts down a gift wait of _WaitForSeconds and keeps it across app sessions in PlayerPrefs.
 * TimeRemaining holds the seconds left and TimeBefore holds the DateTime ticks of the last save.
 * Init subtracts the time spent offline since TimeBefore. Update ticks down each frame, saving and
 * calling _TimerUpdateCallBack on each whole-second change. At zero, DeliverGift stops the timer
 * and calls _WaitCompleteCallBack. ReStartTimer begins a new full wait. Pause, quit and destroy
 * save the state, and resuming reruns Init.
 */
using UnityEngine;

public class WaitForBonus : MonoBehaviour
{

    #region delegates

    public delegate void TimerUpdate(int pSeconds);
    public TimerUpdate _TimerUpdateCallBack;

    public delegate void WaitComplete();
    public WaitComplete _WaitCompleteCallBack;

    public delegate void BonusDelivered();
    public BonusDelivered _BonusDelivered;

    #endregion

    public bool _TimerActive;

    /// <summary>
    /// The wait length in seconds, 3600 by default; it is also the cap on the remaining time.
    /// </summary>
    public int _WaitForSeconds = 3600;
    private float _RemainingTime = 100000;
    /// <summary>
    /// Starts at 100000, so when Init resumes a shorter wait the first Update reports at once.
    /// </summary>
    private int _PreviousRemainingTime = 100000;
	

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public int TimeRemaining()
    {
        int tReturnValue = 0;
        string tLastTime = PlayerPrefs.GetString("TimeBefore");
        // A missing key reads as an empty string, giving 0 before anything has been saved.
        if (tLastTime.Equals(string.Empty) || tLastTime.Equals(null))
        {
			tReturnValue = 0;//useful for the first time app run 
        }
        else
        {
            System.DateTime tStartTime = new System.DateTime(long.Parse(tLastTime));
            System.DateTime tEndTime = System.DateTime.Now;
            System.TimeSpan tSpan = tEndTime.Subtract(tStartTime);

            // Example: 600 saved seconds and 150 seconds since the save give 450; results below 0
            // become 0.
            tReturnValue = PlayerPrefs.GetInt("TimeRemaining") - (int)tSpan.TotalSeconds;
            if( tReturnValue < 0 )
            {
                tReturnValue = 0;
            }
        }
        Debug.Log("Working");
        return tReturnValue;
    }
    void Init()
    {
        if (PlayerPrefs.HasKey("TimeBefore"))
        {
            string tLastTimeForOpening = PlayerPrefs.GetString("TimeBefore");
            long tLastTicks = long.Parse(tLastTimeForOpening);
            // DateTime ticks are 100 nanoseconds each, so dividing the difference by 10,000,000
            // below gives seconds.
            long tickCount = System.DateTime.Now.Ticks;

            //Compute the Time difference between these values in Ticks
            long tTimeDiff = tickCount - tLastTicks;

            //convert to seconds    
            long tSecondDiff = (int)(tTimeDiff / 10000000);

            //store current time
            PlayerPrefs.SetString("TimeBefore", "" + tickCount);
            PlayerPrefs.Save();

            //now apply the difference betweent the 2 times on the remainng timer
            SetTimeDifferenceSinceLastVisit(tSecondDiff);
        }
        else //first time opening this comp
        {
            long tTempNow = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("TimeBefore", "" + tTempNow);
            PlayerPrefs.SetInt("TimeRemaining",0);
            PlayerPrefs.Save();

            // On the very first run the gift is available at once.
            DeliverGift();
        }
    }

    void SetTimeDifferenceSinceLastVisit(long tDiff)
    {
        // Being offline for 259,200 seconds or more starts a new full wait instead of subtracting.
        long tThreeDaysInSeconds = 3 * 24 * 60 * 60;
        if (tDiff >= tThreeDaysInSeconds)
        {
            ResetTimer();
        }
        else
        {

            _RemainingTime = PlayerPrefs.GetInt("TimeRemaining");
            _RemainingTime -= tDiff;

            // Example: 1000 saved and 300 offline leave 700. 1000 offline gives 0, which Update
            // then turns into a gift. A negative gap, from a clock set back, is capped at
            // _WaitForSeconds.
            if (_RemainingTime < 0f)
            {
                _RemainingTime = 0;
            }
            else if (_RemainingTime >= _WaitForSeconds)
            {
                _RemainingTime = _WaitForSeconds;
            }
            PlayerPrefs.SetInt("TimeRemaining", (int)_RemainingTime);
            _TimerActive = true;
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (_TimerActive)
        {
            if (_RemainingTime > 0)
            {
                _RemainingTime -= Time.deltaTime;//Time Remainng to give the gift

                int tTemp = (int)(_RemainingTime);
                // Saves and reports only when the whole-second value drops, not on every frame.
                if (_PreviousRemainingTime - tTemp >= 1)
                {
                    _PreviousRemainingTime = tTemp;
                    PlayerPrefs.SetInt("TimeRemaining", tTemp);
                    PlayerPrefs.SetString("TimeBefore", "" + System.DateTime.Now.Ticks);
                    if (_TimerUpdateCallBack != null)
                    {
                        _TimerUpdateCallBack(tTemp);
                    }
                }
            }
            else
            {
                // Runs once, because DeliverGift clears _TimerActive and Update then skips this
                // block.
                DeliverGift();
            }
        }
    }

    void ResetTimer()
    {
        _RemainingTime = _WaitForSeconds;
        // Syncing the previous value makes the first report come after one real second.
        _PreviousRemainingTime = (int)_RemainingTime;
        _TimerActive = true;
        PlayerPrefs.SetInt("TimeRemaining", (int)_RemainingTime);
    }

    public void ReStartTimer()
    {
        long tickCount = System.DateTime.Now.Ticks;
        // Stamping the current time keeps TimeRemaining from subtracting time that passed before
        // the restart.
        PlayerPrefs.SetString("TimeBefore", "" + tickCount);
        ResetTimer();
    }

    public void DeliverGift()
    {
        _RemainingTime = 0;
        _PreviousRemainingTime = (int)_RemainingTime;
        _TimerActive = false;
        PlayerPrefs.SetInt("TimeRemaining", _PreviousRemainingTime);
        long tickCountNow = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + tickCountNow);
        PlayerPrefs.Save();

        if (_WaitCompleteCallBack != null)
        {
            _WaitCompleteCallBack();
        }
    }
    public bool isReadytoGiveGift()
    {
        // _TimerActive is cleared by DeliverGift and set by ResetTimer and by a resumed wait.
        return !_TimerActive;
    }

    void OnDestroy()
    {
        int tTemp = (int)_RemainingTime;
        PlayerPrefs.SetInt("TimeRemaining", tTemp);
        long tickCountNow = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + tickCountNow);
        PlayerPrefs.Save();
    }

    void OnApplicationQuit()
    {
        int tTemp = (int)_RemainingTime;
        PlayerPrefs.SetInt("TimeRemaining", tTemp);
        long tickCountNow = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("TimeBefore", "" + tickCountNow);
    }

    void OnApplicationPause(bool pPaused)
    {
        if (pPaused)
        {
            int tTemp = (int)_RemainingTime;
            PlayerPrefs.SetInt("TimeRemaining", tTemp);
            long tickCountNow = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("TimeBefore", "" + tickCountNow);
            PlayerPrefs.Save();
        }
        else
        {
            // Resuming reruns Init, which subtracts the time spent paused.
            Init();
        }
    }
}
