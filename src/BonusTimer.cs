/*
 * Shows the countdown of the WaitForBonus on the same object in a TextMesh, subscribing to its
 * callbacks in Awake. Collecting the gift restarts that wait and clears the free-coins flag.
 */
using UnityEngine;

public class BonusTimer : MonoBehaviour
{
    WaitForBonus mWaitForBonus;
    public TextMesh _TextMesh;
	public GameObject _AlaramOn;
	
	// Use this for initialization
    void Awake()
    {
        mWaitForBonus = GetComponent<WaitForBonus>();
        mWaitForBonus._TimerUpdateCallBack += TimeUpdate;
        mWaitForBonus._WaitCompleteCallBack += TimerComplete;
        mWaitForBonus._BonusDelivered += OnBonusDelivered; 
    }

    public int GetTimer
    {
        get
        {
            // Reads the seconds saved in PlayerPrefs less the time since they were saved, not the
            // live per-frame value.
            return mWaitForBonus.TimeRemaining();
        }
    }

    public void OnGiftCollected()
    {
        mWaitForBonus.ReStartTimer();
        UIHandler.Instance.IsFreeCoinsAvilable = false;
    }

    private void OnBonusDelivered()
    {
		if (_TextMesh != null) {
			_TextMesh.text = "OPEN GIFT";
		}
    }

    private void TimeUpdate(int seconds)
    {
		if (_TextMesh != null)
		{
            int i = seconds;

            // Splits the seconds into digits: 754 gives 1, 2, 3 and 4 and shows "12 : 34". 3600
            // gives 6 then zeros and shows "60 : 00".
            int m = i / 600;
            string minutes1 = (m > 0) ? "" + m : "0";
            i -= m * 600;

            int m1 = i / 60;
            string minutes2 = m1 > 0 ? "" + m1: "0";
            i -= m1 * 60;

            int s = i / 10;
            string seconds1 = (s > 0) ? "" + s : "0";
            i -= s * 10;

            int s1 = i;
            string seconds2 = (s1 > 0) ? "" + s1 : "0";
            i -= s1;
			
            _TextMesh.text = minutes1 + minutes2 + " : " + seconds1 + "" + seconds2;
		}
    }

    private void TimerComplete()
    {
    }
}
