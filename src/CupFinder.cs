/*
 * Removes a clicked cup during a bouncy hit. OnMouseUp ignores clicks unless _IsBouncyHit is set
 * and the popup flag is clear; otherwise it plays a sound, shows the removal particle and destroys
 * the cup 0.8 seconds later. It then stops the bouncy-shot countdown, clears _IsBouncyHit and
 * calls OnCupHitActions. OnOpponentSelectedCup runs the same path for a cup the opponent picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CupFinder : MonoBehaviour
{

    public int _CupID;

    private GameObject mGo;
    private bool mIsOpponentSelectedCup = false;
    public void OnMouseUp()
    {
        var pGameManager = GameManager._instance;

        if (pGameManager._IsBouncyHitPopupActivated || !pGameManager._IsBouncyHit)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("BonusHit", 1f);
        
        // An object whose name lacks "Cup" is treated as a child of the cup, so its parent is the
        // one removed.
        if (gameObject.name.Contains("Cup"))
        {
            pGameManager._ParticleEffetsRef.EnableCupRemoveParticle(transform.position);
            mGo = gameObject;
           StartCoroutine("DestroyObject", 0.8f);
        }
        else
        {
            pGameManager._ParticleEffetsRef.EnableCupRemoveParticle(transform.parent.position);
            mGo = transform.parent.gameObject;
            StartCoroutine("DestroyObject", 0.8f);
        }

        //Online game Scenario
        if(!mIsOpponentSelectedCup)
        {
            if (pGameManager._GameMode == eGameMode.PlayWithFriends)
            {
                Debug.Log("Online mode actions");
            }

        }
        else
        {
            mIsOpponentSelectedCup = false;
        }

        pGameManager._BouncyShotActionHandlerRef.StopCountdown();
        // Clearing the flag makes later clicks return at the first check.
        pGameManager._IsBouncyHit = false;
        pGameManager._PatternGenerator.OnCupHitActions(true);
        
    }

    public void OnOpponentSelectedCup()
    {
        mIsOpponentSelectedCup = true;
        OnMouseUp();
    }

    /// <summary>
    /// mGo holds the object chosen in OnMouseUp; the particle is turned off before that object is
    /// destroyed.
    /// </summary>
    IEnumerator DestroyObject(float pWaitTime)
    {
        yield return new WaitForSeconds(pWaitTime);
        GameManager._instance._ParticleEffetsRef.DisableCupRemoveParticle();
        Destroy(mGo);
    }


}
