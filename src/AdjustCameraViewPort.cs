/*
 * Keeps a camera's viewport at a fixed aspect ratio by shrinking and centring its rect, leaving
 * bars on the spare sides. Start caches the ratio and the original rect, then resizes once the
 * first frame ends. Update redoes the resize whenever the screen size changes, and also follows
 * full-screen toggles. ScreenResize picks the landscape or portrait routine by whether the ratio
 * is at least 1. Both routines scale the original rect, so any inset it had is kept.
 */
using UnityEngine;
using System.Collections;

public class AdjustCameraViewPort : MonoBehaviour
{
	private Camera mCamera; 			// a reference to the camera this script is attached to

	

	// change this to your orignial game resolution
	public Vector2 _RequiredRatio = new Vector2(4, 3);	// the ration you want for your game
	private Rect mOriginalViewRect = new Rect (0,0,1,1);	// the camera original viewport rect
	/// <summary>
	/// Width over height. A 4:3 setting gives about 1.333.
	/// </summary>
	private float mfRequiredRatio = 0.75f;					// maintain a floating point ratio so we do the calculation once
	private bool mbShowingEmptyScreen;						// are we showing an empty screen currently
	private int mCurScreenHeight = 768;						// store the current screen height
	private int mCurScreenWidth = 1024;						// store the current screen width
	private bool isFullScreenMode;
	private int mWindowedWidth;								// the windowed size to restore when full screen is left
	private int mWindowedHeight;

	public static AdjustCameraViewPort instance;
	void Awake()
	{
		Destroy (this);
	}
	void Start ()
	{
		instance  = this;
		mCamera = GetComponent<Camera>();
		mfRequiredRatio = _RequiredRatio.x /_RequiredRatio.y;
		mOriginalViewRect = mCamera.rect;
		mCurScreenHeight = Screen.height;
		mCurScreenWidth = Screen.width;
		StartCoroutine(Delay());

	}
	IEnumerator Delay()
	{
		// The first resize runs only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();
		ScreenResize ();
	}
	void Update () 
	{
		//check to see if the screen has changed and if play mode is maximize
		if (!isFullScreenMode && Screen.fullScreen)
		{
			// Entering full screen switches to the display's native resolution, and leaving it
			// restores the stored size. The flag limits this to one call per change.
			mWindowedWidth = mCurScreenWidth;
			mWindowedHeight = mCurScreenHeight;
			Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);
			isFullScreenMode = true;
		}else if (!Screen.fullScreen && isFullScreenMode)
		{
			Screen.SetResolution (mWindowedWidth, mWindowedHeight, false);
			isFullScreenMode = false;
		}
		if (mCurScreenWidth != Screen.width || mCurScreenHeight != Screen.height)
		{
			// adjust the stored screen dimensions
			mCurScreenWidth = Screen.width;
			mCurScreenHeight = Screen.height;
			// do the resize
			ScreenResize();
		}
		
	}
	
	//--------------------------------------------------------
	void ScreenResize()
	{
		// we need 2 functions because the screen maybe tall or long depending on the situation
		if (mfRequiredRatio >= 1)
		{
			AdjustForLandscapeGame();
		} else {
			AdjustForPortraitGame();
		}
	}
	void AdjustForPortraitGame()
	{
		bool shouldUseWidth = false;
		
		// if perfect ratio use width
		if (Screen.width < Screen.height)
			shouldUseWidth = true;
		
		// but if current screen ratio is wide use height
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		if (aspectRatio > mfRequiredRatio)
			shouldUseWidth = false;
		
		// now do calculations
		if (shouldUseWidth)
		{
			// Example with a 0.75 ratio on a 600x1000 screen: newWidth is 800, hx is 0.8, and the
			// rect gets y 0.1 and height 0.8, giving bars top and bottom.
			float newWidth = (float)Screen.width / mfRequiredRatio;
			float hx = newWidth / Screen.height; // if this is < 1 then it's OK
			float pt = hx * mOriginalViewRect.height;
			mCamera.rect = new Rect(mOriginalViewRect.x, ((1f - hx) / 2f) + (mOriginalViewRect.y * hx), mOriginalViewRect.width, pt);
			
		} else { // should use height
			// Example on a 900x1000 screen (aspect 0.9, wider than 0.75): newHeight is 750, wv is
			// 0.75, and the rect gets x 0.125 and width 0.75.
			float newHeight = (float)Screen.height * mfRequiredRatio;
			float wv = newHeight / Screen.width;	// if this is < 1 then its OK
			float wkw = wv * mOriginalViewRect.width;
			mCamera.rect = new Rect (((1f - wv) / 2f) + (mOriginalViewRect.x * wv), mOriginalViewRect.y, wkw, mOriginalViewRect.height);
		}
	}
	
	void AdjustForLandscapeGame()
	{
		bool shouldUseWidth = false;
		
		// if perfect ratio use width
		if (Screen.width < Screen.height)
			shouldUseWidth = true;
		// but if current screen ratio is wide use height
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		if (aspectRatio < mfRequiredRatio)
			shouldUseWidth = true;
		// now do calculations
		if (shouldUseWidth)
		{
			// Example with a 4:3 ratio on a 1024x1024 screen: newWidth is 768, hx is 0.75, and the rect
			// gets y 0.125 and height 0.75.
			float newWidth = (float)Screen.width / mfRequiredRatio;
			float hx = newWidth / Screen.height; // if this is < 1 then it's OK
			float pt = hx * mOriginalViewRect.height;
			mCamera.rect = new Rect(mOriginalViewRect.x, ((1f - hx) / 2f) + (mOriginalViewRect.y * hx), mOriginalViewRect.width, pt);
			
		} else { // should use height
			// On a 2000x1000 screen, wv is about 0.667, so the side bars are about 0.167 each.
			float newHeight = (float)Screen.height * mfRequiredRatio;
			float wv = newHeight / Screen.width;	// if this is < 1 then its OK
			float wkw = wv * mOriginalViewRect.width;
			mCamera.rect = new Rect (((1f - wv) / 2f) + (mOriginalViewRect.x * wv), mOriginalViewRect.y, wkw, mOriginalViewRect.height);
		}
	}
}
