/*
 * Spawns one-shot particle prefabs at given positions and switches the per-player beer-particle
 * cameras and bubble objects. It keeps single instances of the cup-remove and fire particles so
 * repeated enable calls spawn nothing new. Culling masks choose which particle layer each camera
 * shows.
 */
using UnityEngine;

public class ParticleEffectsHandler : MonoBehaviour {

	public GameObject _goCupHitEffect;
	public GameObject _goBallThrowEffect;
	public GameObject _BeerSplashEffect;
	public GameObject _PatternChangeEffect;
	public GameObject _WinnerEffect;
	public GameObject _ArcadeBeerPArticleCamera;
	public GameObject _Player1BeerParticleCamera;
	public GameObject _Player2BeerParticleCamera;
	public GameObject _CupRemoveEffect;
	public GameObject _FireParticle;
	public GameObject _player1Bubble;
	public GameObject _player2Bubbles;
	public GameObject _ArcadeBubbles;
	public LayerMask _Nothing;
	public LayerMask _Player1ParticlesLayer;
	public LayerMask _Player2ParticlesLayer;

	GameObject mCupRemoveParticle;
	GameObject mFireParticleRef;
	Transform mtrBall;
	#region Cup Hit Effect
	public void ActivateCupHitEffect(Vector3 pPosition)
	{
		GameObject go = Instantiate (_goCupHitEffect);
		go.transform.position = pPosition;
	}

	public void ActivateBeerSplashEffect(Vector3 pPosition)
	{
		GameObject go = Instantiate (_BeerSplashEffect);
		// The splash spawns slightly right of and above the hit point (+0.0075 x, +0.005 y).
		pPosition.x += (0.0075f);
		pPosition.y += (0.005f);
		go.transform.position = pPosition;
	}

	public void ActivateWinnerParticleEffect( Vector3 pPosition)
	{
		GameObject go = Instantiate (_WinnerEffect);
		go.transform.position = pPosition;
	}

	public void ArcadeBeerParticleCameraStatus(bool pStatus)
	{
		_ArcadeBeerPArticleCamera.SetActive (pStatus);
		_ArcadeBubbles.SetActive (pStatus);
	}

	public void ResetArcadeBeerParticles()
	{
		// Rect is a struct, so the copy is edited and then assigned back. A width of zero shrinks
		// the camera's viewport to nothing.
		Rect pRect =  _ArcadeBeerPArticleCamera.GetComponent<Camera> ().rect;
		pRect.width = 0.0f;
		_ArcadeBeerPArticleCamera.GetComponent<Camera> ().rect = pRect;
	}

	public void Player1BeerParticleCameraStatus(bool pStatus)
	{
		_Player1BeerParticleCamera.SetActive (pStatus);
		_player1Bubble.SetActive (pStatus);
	}

	public void Player2BeerParticleCameraStatus(bool pStatus)
	{
		_Player2BeerParticleCamera.SetActive (pStatus);
		_player2Bubbles.SetActive (pStatus);
	}

	public void VisibleArcadeBeerParticle(bool bIsVisible)
	{
		if (bIsVisible) 
		{
			// The arcade camera shows the player-one particle layer. Hiding it swaps in the
			// _Nothing mask rather than disabling the camera.
			_ArcadeBeerPArticleCamera.GetComponent<Camera>().cullingMask = _Player1ParticlesLayer;
		}
		else
		{
			_ArcadeBeerPArticleCamera.GetComponent<Camera>().cullingMask = _Nothing;
		}
	}

	public void VisibleMultiPlayerBeerParticle(bool bIsVisible)
	{
		if (bIsVisible) 
		{
			// Each player's camera gets its own layer, so each player's particles appear only in
			// that player's view.
			_Player1BeerParticleCamera.GetComponent<Camera>().cullingMask = _Player1ParticlesLayer;
			_Player2BeerParticleCamera.GetComponent<Camera>().cullingMask = _Player2ParticlesLayer;
		}
		else
		{
			_Player1BeerParticleCamera.GetComponent<Camera>().cullingMask = _Nothing;
			_Player2BeerParticleCamera.GetComponent<Camera>().cullingMask = _Nothing;
		}
	}

	#endregion 

	#region Cup Remove Effect

	public void EnableCupRemoveParticle(Vector3 pCupPosition)
	{
		// Only one cup-remove particle exists at a time. The removed-cup counter goes up only when
		// a new particle is spawned, so repeat calls while one is alive neither spawn nor count.
		if (mCupRemoveParticle == null) 
		{
			mCupRemoveParticle = Instantiate (_CupRemoveEffect);
			GameManager._instance._PlayersDataRef.NoOfCupsRemoved++;
			// The effect sits 0.05 below the cup's position.
			mCupRemoveParticle.transform.position = new Vector3 (pCupPosition.x, pCupPosition.y - 0.05f, pCupPosition.z);
		}
	}

	public void DisableCupRemoveParticle()
	{
		// After Destroy completes, Unity's overloaded null check reports the field as null, which
		// lets EnableCupRemoveParticle spawn again.
		if (mCupRemoveParticle != null) {
			Destroy (mCupRemoveParticle);
		}
	}

	public void EnableFireParticles()
	{
		if (mFireParticleRef == null) 
		{
			mFireParticleRef = Instantiate (_FireParticle);
		}
	}

	public void DisableFireParticle()
	{
		// Once this instance is gone, EnableFireParticles can create a new one.
		Destroy (mFireParticleRef);
	}
	#endregion
}
