/*
 * Jitters this object's local position from side to side while shaking is on, with the amplitude
 * taken from the hand-shaking speed shared through PlayersController. A coroutine started on
 * enable reschedules itself every 0.1 seconds. Each tick offsets X from the position recorded in
 * Start. IncreaseShake, DecreaseShake and ResetProperties change the shared speed and copy it
 * locally.
 */
using System;
using System.Collections;
using UnityEngine;

public class HandShakingEffect : MonoBehaviour
{
    public bool _bIsStartShake;

    float mShakingSpeed;
    float mfSencitivity;

    Transform mtTransform;
    Vector3 mV3OriginalPos;

    public float ShakingSpeed
    {
        set { mShakingSpeed = value; }
    }

    public HandShakingEffect()
    {

    }

    void Start()
    {
        mtTransform = this.transform;
        mV3OriginalPos = mtTransform.localPosition;
        mfSencitivity = 0.06f;
    }

    void OnEnable()
    {
        // Started by name, so StopCoroutine("ShowhandShake") can end the loop.
        StartCoroutine("ShowhandShake");
    }

    IEnumerator ShowhandShake()
    {
        yield return new WaitForSeconds(0.1f);

        if (_bIsStartShake)
        {
            // Offset is random in (-1, 1) times speed times 0.06: a speed of 0.05 moves the object
            // at most 0.003 units on X.
            mtTransform.localPosition = mV3OriginalPos + Vector3.right * (UnityEngine.Random.insideUnitCircle.x * mShakingSpeed * mfSencitivity);

            StartCoroutine("ShowhandShake");
        }
        else
        {
            // The loop keeps running while shaking is off, so shaking resumes within 0.1 s once it
            // is turned on; until then the last offset stays.
            StartCoroutine("ShowhandShake");
        }
    }

    public void IncreaseShake()
    {
        PlayersController mPlayerDataReference = GameManager._instance._PlayersDataRef;
     
        _bIsStartShake = true;
        // Each call adds 0.01 to the shared speed.
        mPlayerDataReference.PlayerHandShakingSpeed += 0.01f;
        mShakingSpeed = mPlayerDataReference.PlayerHandShakingSpeed;
    }

    public void DecreaseShake(int pAmount)
    {
        PlayersController mPlayerDataReference = GameManager._instance._PlayersDataRef;

        mPlayerDataReference.PlayerHandShakingSpeed -= 0.01f * pAmount;
        mShakingSpeed = mPlayerDataReference.PlayerHandShakingSpeed;

        // Only the local copy is held at 0 here; the shared speed keeps the value reached after
        // the subtraction.
        if (mShakingSpeed <= 0)
        {
            mShakingSpeed = 0;
            _bIsStartShake = false;
        }
    }

    public void SetSpeed()
    {
        _bIsStartShake = true;
        mShakingSpeed = GameManager._instance._PlayersDataRef.PlayerHandShakingSpeed;
    }

    public void ResetProperties()
    {
        mShakingSpeed = 0f;
        GameManager._instance._PlayersDataRef.PlayerHandShakingSpeed = 0f;
        _bIsStartShake = false;
    }
}
