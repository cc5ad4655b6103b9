/*
 * Drives one thrown ball. Start turns on the fire trail when the mode's fire flag is set. For
 * player ID 1 in PlayWinCash or Play1On1, it also starts a lifetime timer that destroys the ball
 * after three seconds. Entering a cup's Sphere trigger scores a hit: it plays a sound and splash,
 * stops the ball, removes the cup, checks power-ups and sets game flags. A table collision marks
 * the ball as bounced, which turns a later cup hit into a bouncy hit.
 */
using UnityEngine;

public class PongBallHandler : MonoBehaviour 
{
    public GameObject _TrailRenderrer; 

    GameManager mGameManager;
    PowerUpsHandler mPowerupsRef;

	float mLifeTime;
	bool mIsDestroying;
	bool isStartTimer;
    bool mIsBouncyHit;
    bool mIsDisableFireIndicators;
    
    // Use this for initialization
    void Start () 
	{
        mGameManager = GameManager._instance;
        switch (mGameManager._GameMode)
        {
            case eGameMode.Arcade:
                if (UIHandler.Instance._QuickPlayUIManagerRef != null)
                {
                    if (UIHandler.Instance._QuickPlayUIManagerRef.IsFireModeEnabled)
                    {
                        _TrailRenderrer.SetActive(true);
                    }
                }
                break;
            case eGameMode.PlayWinCash:
                if (mGameManager._IsFireModeActived)
                {
                    _TrailRenderrer.SetActive(true);
                }
                break;
            case eGameMode.Play1On1:
                if (mGameManager._IsFireModeActived)
                {
                    _TrailRenderrer.SetActive(true);
                }
                break;
            case eGameMode.PlayWithFriends:
                break;
            default:
                break;
        }
        mPowerupsRef = mGameManager._PowerupsRef;

        // Other players' balls and other modes get no lifetime timer, so Update does nothing for
        // them.
        if (mGameManager._GameMode == eGameMode.PlayWinCash || mGameManager._GameMode == eGameMode.Play1On1)
        {
            if (mGameManager._PlayersDataRef.GetCurrentPlayerID.Equals(1))
            {
                isStartTimer = true;
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (isStartTimer) 
		{
            mLifeTime += Time.deltaTime;
            if (mLifeTime > 1.5f)// to disable showing fire indicators
            {
                if (!mIsDisableFireIndicators)
                {
                    mIsDisableFireIndicators = true;
                }
            }

            // mLifeTime sums frame times, so at 60 fps the ball goes after roughly 180 frames.
            if (mLifeTime > 3.0f) 
			{
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
				isStartTimer = false;
			}
		}	
	}

	void OnTriggerEnter(Collider other)
	{
		// mIsDestroying stops a second hit from being counted in the 0.015 seconds before the ball
		// is removed.
		if(other.GetComponent<Collider>().name.Contains("Sphere")  && !mIsDestroying)
		{
            SoundManager.Instance.PlaySFX("InBeer", 1.0f);
            GameManager._instance._ParticleEffetsRef.ActivateBeerSplashEffect(other.transform.position);
			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			// Disabling the cup's trigger keeps it from scoring again while its parent is removed
			// 0.8 seconds later.
			other.GetComponent<Collider>().enabled = false;
			Destroy(other.transform.parent.gameObject, 0.8f);
            
            // Both power-up slots are checked, but only when the first slot holds a power-up.
            if (mPowerupsRef._PowerUpType[0] != ePowerupType.None)
            {
                CheckPowerupStatus(other.transform.parent.name);
            }

            mGameManager._ISHitCupTrigger = true;
			Destroy(gameObject, 0.015f);
			mIsDestroying = true;

            // A hit counts as bouncy only while the game is running and the ball has touched the
            // table first.
            if (GameManager._instance._GameState == eGameState.eRunning && mIsBouncyHit)
            {
                mGameManager._IsBouncyHit = true;
            }

            mGameManager._PatternGenerator.OnCupHitActions(true);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Only the table branch is skipped once the ball is being destroyed; the floor and cup
		// sounds still play.
		if (!mIsDestroying && other.collider.name.Contains("TableCollider"))
		{
            SoundManager.Instance.PlaySFX("OnTable", 1.0f);
            mIsBouncyHit = true;//This flag sets if the ball is hit on the table or ground
            mGameManager._ParticleEffetsRef.ActivateCupHitEffect(transform.position);
		}
		else if (other.collider.name.Contains("GroundCollider")) 
		{
            SoundManager.Instance.PlaySFX("OnFloor", 1.0f);
		}
		else if (other.collider.name.Contains("Cup")) 
		{
            SoundManager.Instance.PlaySFX("OnGlass", 1.0f);
		}
	}

    void CheckPowerupStatus(string pCupName)
    {
        // Matches the hit cup's parent name against each slot's cup name, so one cup can satisfy
        // both slots.
        if (mPowerupsRef._PowerCupName.Contains(pCupName))
        {
            mPowerupsRef.OnPowerupSuccess(0);
        }
        if (mPowerupsRef._PowerCupName2.Contains(pCupName))
        {
            mPowerupsRef.OnPowerupSuccess(1);
        }
    }

    void OnDestroy()
    {
        if (_TrailRenderrer != null)
        {
            Destroy(_TrailRenderrer);
        }
    }
}
