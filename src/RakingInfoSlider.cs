/*
 * Moves a background marker in fixed steps, lowering its local y by _Diff each time StepUpBG is
 * called. A coroutine that restarts itself animates each step until it reaches the target. ResetBG
 * and SetPositionForOverTimeMode set the start height and the step budget for normal and overtime
 * play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RakingInfoSlider : MonoBehaviour
{
    public GameObject _BG;
    public float _Diff;
    public RectTransform _BGRectTransform;
    private float mInitialPos;
    private float mOvertimeInitialPos;
    private float mCurrentYPos;
    private int mStepCount;

    private void OnEnable()
    {
        // Overtime starts lower (-59.4) with 3 steps, while normal play starts at 145.8 with 10.
        mOvertimeInitialPos = -59.4f;
        mInitialPos = 145.8f;
        mStepCount = 10;
        mCurrentYPos = mInitialPos;
        ResetBG();
    }
    public void ResetBG()
    {
        StopCoroutine("MoveUp");
        _BGRectTransform.localPosition = new Vector3(_BGRectTransform.localPosition.x, mInitialPos, _BGRectTransform.localPosition.z);
        mStepCount = 10;
    }
    public void SetPositionForOverTimeMode()
    {
        _BGRectTransform.localPosition = new Vector3(_BGRectTransform.localPosition.x, mOvertimeInitialPos, _BGRectTransform.localPosition.z);
        mStepCount = 3;
    }
    /// <summary>
    /// The new target is measured from the current actual height, e.g. y 145.8 with _Diff 20
    /// targets 125.8. The count is decremented before MoveUp checks it, so the call that brings it
    /// to 0 does not move the marker.
    /// </summary>
    public void StepUpBG()
    {
        if(GameManager._instance._GameState.Equals(eGameState.eGameOver))
        {
            return;
        }
        if(_BGRectTransform != null)
        {
            mCurrentYPos = _BGRectTransform.localPosition.y;
        }
        mCurrentYPos -= _Diff;
        mStepCount--;
        if(GameManager._instance._GameState != eGameState.eGameOver)
        {
            StartCoroutine("MoveUp", 0);
        }
    }
    /// <summary>
    /// Each pass moves the marker at most 80 units per second toward the target and restarts itself
    /// until it gets there, then snaps exactly to the target.
    /// </summary>
    IEnumerator MoveUp(float pDelayTime)
    {
        yield return new WaitForSeconds(pDelayTime);
        if (mStepCount > 0)
        {
            _BGRectTransform.localPosition = new Vector3(_BGRectTransform.localPosition.x, Mathf.MoveTowards(_BGRectTransform.localPosition.y, mCurrentYPos, 80f * Time.deltaTime), _BGRectTransform.localPosition.z);
            if (_BGRectTransform.localPosition.y > mCurrentYPos)
            {
                StartCoroutine("MoveUp", 0);
            }
            else
            {
                StopCoroutine("MoveUp");
                _BGRectTransform.localPosition = new Vector3(_BGRectTransform.localPosition.x, mCurrentYPos, _BGRectTransform.localPosition.z);
            }
        }
    }
}
