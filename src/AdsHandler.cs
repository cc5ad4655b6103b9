/*
 * Every ad request type except full-screen passes at once; a full-screen request passes only after
 * enough real time since the last one that passed.
 */
using UnityEngine;

public class AdsHandler : MonoBehaviour
{
    private float mfPrevAdsShownTime;

    public float _fAdsDisplayInterval;

    public bool IsAdsDisplayAllowed(eEXTERNAL_REQ_TYPE eExtRequestType)
    {
        if (eExtRequestType != eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads)
        {
            return true;
        }

        if (Time.realtimeSinceStartup - mfPrevAdsShownTime >= _fAdsDisplayInterval)
        {
            // Later gaps are 30 seconds, whatever the inspector set.
            _fAdsDisplayInterval = 30;
            mfPrevAdsShownTime = Time.realtimeSinceStartup;
            return true;
        }

        return false;
    }
}
