/*
 * Sizes a camera viewport so that a beer fill tracks a drink-meter fill amount from the quick-play
 * or multiplayer UI manager, and switches a bubble object on or off. OnEnable runs before Start,
 * so OnStart has already read the aspect ratio, scaled mMaxRectHeight and cached the camera by the
 * time Start calls SetCameraRect to shift the rect for the screen shape. While the change flag is
 * set, Update resizes the rect every frame. Reset hides the bubbles and collapses the rect, and it
 * runs on disable or through ResetBeerParticles.
 */
using UnityEngine;
using ir.alsavia.lib.Unity.Scripts;

public class ArcadeBeerParticleCameraHandler : MonoBehaviour {

	/*Declare All Variables Here */
	public eParticleDirection _ParticlesDirection;
	public GameObject _BubbleObject;
	public int _BeerMeterRange;
	public float mMaxRectHeight;
    public ParticleEmitter _PartcleEmmitor;

	Camera mCamera;

	float mfIncrementFactor;
	float mfConfiguredMaxRectHeight;


	float mfScreenResolution;
	float mfDefaultAspectRatio = 0.75f;


	Rect mCameraRect;
	bool isSetOffBubbles;
	bool mbChangeCameraRect;

	/*These variables are when Beer Particle is in gameplay */
	bool isArcadeMode;
	GameManager mGameManagerRef;
	QuickPlayUIManager mArcadeGamePlayRef;
	MultiPlayerGamePlayManager mMultiPlayerGamePlayRef;

	float mCameraRectStartXPos = 0.85f;
	float cutoff ;


	/// <summary>
	/// Other code can set this to restart the per-frame resizing, or clear it to stop it.
	/// </summary>
	public bool IsChangeCameraRect
	{
		get{return mbChangeCameraRect;}
		set{mbChangeCameraRect = value;}
	}



	void Awake()
	{
		mGameManagerRef = GameManager._instance;
		mfConfiguredMaxRectHeight = mMaxRectHeight;
	}

	void Start()
	{
		SetCameraRect();
	}

	void OnEnable()
	{
		mbChangeCameraRect = true;
		if(mGameManagerRef._GameMode == eGameMode.Arcade)
		{
			isArcadeMode = true;
			mGameManagerRef._ParticleEffetsRef.VisibleArcadeBeerParticle(true);
			mArcadeGamePlayRef = UIHandler.Instance._QuickPlayUIManagerRef;
		}
		else
		{
			mGameManagerRef._ParticleEffetsRef.VisibleMultiPlayerBeerParticle(true);
		}
		OnStart();
	}

	void OnStart()
	{
		mfScreenResolution = (float)Screen.width/Screen.height;
		// This scales the configured maximum size by the screen's ratio against 3:4. For example, a 1080x1920
		// screen gives 0.5625, and 0.5625/0.75 = 0.75, so a configured 0.8 becomes 0.6.
		mMaxRectHeight = mfConfiguredMaxRectHeight * (mfScreenResolution / mfDefaultAspectRatio);  

		mCamera = this.GetComponent<Camera>();
		mCameraRect = mCamera.rect;

		// This is the viewport size of one meter step and is used as the lower bound in Update.
		// For example, 0.6 / 10 = 0.06.
		mfIncrementFactor = mMaxRectHeight/_BeerMeterRange;

		mMultiPlayerGamePlayRef = UIHandler.Instance._MultiPlayerGamePlayRef;

	}

	void SetCameraRect()
	{
		switch(_ParticlesDirection)
		{
		case eParticleDirection.Y_Axis:
			// On screens at least as wide as 3:4, y is scaled by 0.75/ratio, so a ratio of 1.0
			// gives y × 0.75. Narrower screens shift y by a small offset instead.
			if(mfScreenResolution >= mfDefaultAspectRatio)
			{
				mCameraRect = new Rect(mCameraRect.x,mCameraRect.y * (mfDefaultAspectRatio/mfScreenResolution),mCameraRect.width,mCameraRect.height);
			}
			else
			{
				mCameraRect = new Rect (mCameraRect.x, mCameraRect.y -(mfDefaultAspectRatio-mfScreenResolution)*0.04f, mCameraRect.width, mCameraRect.height);
			}
			break;
			
		case eParticleDirection.X_Axis:
			if(mfScreenResolution >= mfDefaultAspectRatio)
			{
				mCameraRect = new Rect(mCameraRect.x,mCameraRect.y*(mfDefaultAspectRatio/mfScreenResolution),mCameraRect.width,mCameraRect.height);
			}
			else
			{
				
				mCameraRect = new Rect(mCameraRect.x, mCameraRect.y + (mfDefaultAspectRatio-mfScreenResolution)*0.125f,mCameraRect.width ,mCameraRect.height*0.8f);
			}
			break;
		case eParticleDirection.Reverse_X_Axis:
			if(mfScreenResolution >= mfDefaultAspectRatio)
			{
				mCameraRect = new Rect(mCameraRect.x,mCameraRect.y*(mfDefaultAspectRatio/mfScreenResolution),mCameraRect.width,mCameraRect.height);       
			}
			else
			{
				mCameraRect = new Rect(mCameraRect.x, mCameraRect.y + (mfDefaultAspectRatio-mfScreenResolution)*0.135f,mCameraRect.width ,mCameraRect.height*0.7f);
			}
			break;
		default:
			break;
		}
		mCamera.rect = mCameraRect;
		
	}


	void Update()
	{
		if(mbChangeCameraRect)
		{
			switch(_ParticlesDirection)
			{
			case eParticleDirection.Y_Axis:
				// Height is the maximum times the fill fraction. For example, 0.6 × 0.5 = 0.3.
				mCameraRect.height = mMaxRectHeight * mArcadeGamePlayRef.GetFillAmount;
				mCamera.rect = mCameraRect;

				// isSetOffBubbles starts false, so bubbles are switched on here only after the
				// meter has reached the floor once. At the floor, the height holds at half a step
				// and updating stops until the flag is set again.
				if(mCameraRect.height > mfIncrementFactor/2)
				{
					mCamera.rect = mCameraRect;
					if(isSetOffBubbles)
					{
						_BubbleObject.SetActive(true);
						isSetOffBubbles = false;
					}
				}
				else
				{
					mCameraRect.height = mfIncrementFactor/2;
					mCamera.rect = mCameraRect;
					if(!isSetOffBubbles)
					{
						_BubbleObject.SetActive(false);
						isSetOffBubbles = true;
						mbChangeCameraRect = false;
					}
				}
				break;
				
			case eParticleDirection.X_Axis:
				
				if(isArcadeMode)
				{
					mCameraRect.width = mMaxRectHeight * mArcadeGamePlayRef.GetFillAmount;
				}
				else
				{
					mCameraRect.width = mMaxRectHeight * mMultiPlayerGamePlayRef.GetP1BeerMeterFillAmount;
				}
				// Unlike Y_Axis, the floor here is a full step. In multiplayer this direction
				// follows player one's meter.
				if(mCameraRect.width > mfIncrementFactor)
				{
					mCamera.rect = mCameraRect;
					if(isSetOffBubbles)
					{
						_BubbleObject.SetActive(true);
						isSetOffBubbles = false;
					}
				}
				else
				{
					mCameraRect.width = mfIncrementFactor;
					mCamera.rect = mCameraRect;
					if(!isSetOffBubbles)
					{
						_BubbleObject.SetActive(false);
						isSetOffBubbles = true;
						mbChangeCameraRect = false;
					}
				}
				break;
			case eParticleDirection.Reverse_X_Axis:
				cutoff = mMultiPlayerGamePlayRef.GetP2BeerMeterFillAmount;
				mCameraRect.width = mMaxRectHeight * cutoff;
				// The rect grows leftward from 0.85, so its right edge stays fixed. For example, a
				// width of 0.3 gives x = 0.55.
				mCameraRect.x = mCameraRectStartXPos -  mCameraRect.width;
				
				if(mCameraRect.width > mfIncrementFactor)
				{
					mCamera.rect = mCameraRect;
					if(isSetOffBubbles)
					{
						_BubbleObject.SetActive(true);
						isSetOffBubbles = false;
					}
				}
				else
				{
					mCameraRect.width = mfIncrementFactor;
					mCamera.rect = mCameraRect;
					if(!isSetOffBubbles)
					{
						_BubbleObject.SetActive(false);
						isSetOffBubbles = true;
						mbChangeCameraRect = false;
					}
				}
				break;
				
			default:
				break;
			}
		}
	}

	public void ResetBeerParticles()
	{
		Reset();
	}

	public void SetArcadeGameplayRef()
	{
		/*When user comes to game from Splash this funtion will be called so that we can
		sync GUI with Manager. This Function is written just to avoid NullReferenceException
		in previous version*/
		mArcadeGamePlayRef = UIHandler.Instance._QuickPlayUIManagerRef;
		mCamera.rect = mCameraRect;
	}

	void OnDisable()
	{
		Reset();
	}




	/// <summary>
	/// Only Y_Axis sets the flag to true again here. The X directions collapse to zero width and
	/// wait for OnEnable to set the flag.
	/// </summary>
	void Reset()
	{
		_BubbleObject.SetActive(false);
		switch(_ParticlesDirection)
		{
		case eParticleDirection.Y_Axis:
			mbChangeCameraRect = true;
			mCameraRect.height = 0;
			mCamera.rect = mCameraRect;
			break;
			
		case eParticleDirection.X_Axis:
			mCameraRect.width = 0;
			mCamera.rect = mCameraRect;
			break;
		case eParticleDirection.Reverse_X_Axis:
			
			mCameraRect.width = 0;
			mCamera.rect = mCameraRect;
			break;
		default:
			break;
		}
	}


}
