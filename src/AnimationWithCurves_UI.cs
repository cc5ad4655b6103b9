/*
 * Animates a UI element's anchored position, rotation, scale, Image fill amount, RGB colour or
 * alpha from animation curves sampled at a time that grows each frame. Animate re-caches the
 * transform, RectTransform and optional Image, recaptures start values when _ConsiderInialValues
 * is set, then restarts the coroutine picked by _ModifyProperty. StopAnimating and OnDisable stop
 * it. Position, scale and fill add curve output to the captured start value, while rotation,
 * colour and alpha write curve output directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public enum eProperty_UI{
	Position,
	Rotation,
	Scale,
	FillAmount,
	color,
	Alpha
}

//This Animation Script is used only for UI elements and not for Cubes,Cylinders etc.
//Attach This script to the element you want to animate.
//Specify the animation you want to perform
public class AnimationWithCurves_UI : ActionScript
{
	//Property to animate
	public eProperty_UI _ModifyProperty;
	//Animation curves
	public AnimationCurve _Xcurve,_Ycurve,_Zcurve;
	//Internal References
	protected Transform mT_Transform;
	/// <summary>
	/// Position is driven through anchoredPosition3D, which only RectTransform has.
	/// </summary>
	protected RectTransform mRT_RectTransform;
	protected Vector3 mTargetVector = Vector3.zero;
	/// <summary>
	/// Receives RGB from the three curves each frame; its alpha is copied from the captured start
	/// colour.
	/// </summary>
	protected Color mTargetColor = new Color(1f, 1f, 1f,1f);
	protected Vector3 mInitialPos = Vector3.zero;
	protected Vector3 mInitialRot = Vector3.zero;
	protected Vector3 mInitialScale = Vector3.zero;
	protected Color mInitialColor = new Color(1f,1f,1f,1f);
	protected float mInitialFillValue;
	protected float mInitialAlpha;

	//Animation time
	protected float mfValue;

	/// <summary>
	/// Stays null when the object has no Image; the colour, fill and alpha coroutines write through
	/// it.
	/// </summary>
	private Image mImage;

	public bool _SelfStart = true;
	public bool _ConsiderInialValues = true;
	[SerializeField]
	private float _Speed = 1.0f;

	// Use this for initialization
	void Start () 
	{
		//Cache initial position
		mT_Transform = this.transform;
		mRT_RectTransform = mT_Transform.GetComponent <RectTransform> ();
		if (mT_Transform.GetComponent <Image> () != null) {
			mImage = mT_Transform.GetComponent <Image> ();
		}
		if(_SelfStart)
			Animate();
	}

	//Start animation
	public override void Animate ()
	{
		//Cache initial position
		mT_Transform = this.transform;
		mRT_RectTransform = mT_Transform.GetComponent <RectTransform> ();
		if (mT_Transform.GetComponent <Image> () != null) {
			mImage = mT_Transform.GetComponent <Image> ();
		}
		// Start values are recaptured on every Animate call, so restarting mid-animation makes the
		// current animated value the new base.
		if (_ConsiderInialValues) {
			mInitialPos = mRT_RectTransform.anchoredPosition3D;
			mInitialRot = this.transform.eulerAngles;
			mInitialScale = this.transform.localScale;
			// Colour, fill and alpha start values are captured only when an Image exists;
			// otherwise they keep their defaults (white, 0, 0).
			if (mImage != null) {
				mInitialColor = mImage.color;
				mInitialFillValue = mImage.fillAmount;
				mInitialAlpha = mImage.color.a;
			}
		}
		mfValue = 0f;
		switch (_ModifyProperty)
		{
		case eProperty_UI.Position:
			StopCoroutine ("StartAnimation_Position");
			StartCoroutine ("StartAnimation_Position");
			break;

		case eProperty_UI.Rotation:
			StopCoroutine ("StartAnimation_Rotation");
			StartCoroutine ("StartAnimation_Rotation");
			break;

		case eProperty_UI.Scale:
			StopCoroutine ("StartAnimation_Scale");
			StartCoroutine ("StartAnimation_Scale");
			break;
		case eProperty_UI.FillAmount:
			StopCoroutine ("StartAnimation_Fill");
			StartCoroutine ("StartAnimation_Fill");
			break;
		
		case eProperty_UI.color:
			StopCoroutine ("StartAnimation_Color");
			StartCoroutine ("StartAnimation_Color");
			break;
		
		case eProperty_UI.Alpha:
			StopCoroutine ("StartAnimation_Alpha");
			StartCoroutine ("StartAnimation_Alpha");
			break;
		}
	}

	//Stop Animating
	public override void StopAnimating ()
	{
		// Only the coroutine matching the current _ModifyProperty is stopped.
		switch (_ModifyProperty)
		{
		case eProperty_UI.Position:
			StopCoroutine ("StartAnimation_Position");
			break;

		case eProperty_UI.Rotation:
			StopCoroutine ("StartAnimation_Rotation");
			break;

		case eProperty_UI.Scale:
			StopCoroutine ("StartAnimation_Scale");
			break;

		case eProperty_UI.FillAmount:
			StopCoroutine ("StartAnimation_Fill");
			break;
		
		case eProperty_UI.color:
			StopCoroutine ("StartAnimation_Color");
			break;
		
		case eProperty_UI.Alpha:
			StopCoroutine ("StartAnimation_Alpha");
			break;
		}
		mfValue = 0f;
	}

	IEnumerator StartAnimation_Scale()
	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			// e.g. _Speed 2 with _TimeScale 1 advances curve time twice as fast, so a 1-second
			// curve plays in half a second.
			mfValue += _Speed * Time.deltaTime * AnimationStateController._TimeScale;

			mTargetVector.x = _Xcurve.Evaluate (mfValue);
			mTargetVector.y = _Ycurve.Evaluate (mfValue);
			mTargetVector.z = _Zcurve.Evaluate (mfValue);

			mT_Transform.localScale = mInitialScale + mTargetVector;

		}
	}

	IEnumerator StartAnimation_Position()
	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			mfValue += _Speed* Time.deltaTime* AnimationStateController._TimeScale;

			mTargetVector.x = _Xcurve.Evaluate (mfValue);
			mTargetVector.y = _Ycurve.Evaluate (mfValue);
			mTargetVector.z = _Zcurve.Evaluate (mfValue);

			// Anchored position is measured from the anchors, so the offset moves the element
			// within its parent rather than in world space.
			mRT_RectTransform.anchoredPosition3D= mInitialPos + mTargetVector;
		}
	}

	IEnumerator StartAnimation_Rotation()
	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			mfValue += _Speed * Time.deltaTime * AnimationStateController._TimeScale;

			mTargetVector.x = _Xcurve.Evaluate (mfValue);
			mTargetVector.y = _Ycurve.Evaluate (mfValue);
			mTargetVector.z = _Zcurve.Evaluate (mfValue);

			// Curve values are used as the absolute Euler angles; mInitialRot is not added here.
			mT_Transform.eulerAngles = mTargetVector;
		}
	}
	IEnumerator StartAnimation_Color()
	{
		mfValue = 0f;

		//To Show Color change
		while (true)
		{
			yield return null;

			// There is no _Speed factor here, so colour, fill and alpha play at _TimeScale alone.
			mfValue += Time.deltaTime * AnimationStateController._TimeScale;

			//skip Alpha pass it from elsewhere
			mTargetColor.r = _Xcurve.Evaluate (mfValue);
			mTargetColor.g = _Ycurve.Evaluate (mfValue);
			mTargetColor.b = _Zcurve.Evaluate (mfValue);
			// Keeps the captured alpha so only RGB follows the curves.
			mTargetColor.a = mInitialColor.a;
			mImage.color = mTargetColor;
		}
	}

	IEnumerator StartAnimation_Fill()
	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			mfValue += Time.deltaTime * AnimationStateController._TimeScale;

			// Only _Xcurve is read, as an offset on the captured fill; e.g. start 0.2 plus curve
			// 0.5 gives 0.7.
			mImage.fillAmount = mInitialFillValue + _Xcurve.Evaluate (mfValue);
		}
	}

	IEnumerator StartAnimation_Alpha()	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			mfValue += Time.deltaTime * AnimationStateController._TimeScale;

			// The live colour is read each frame so RGB set elsewhere is kept while alpha follows
			// _Xcurve as an absolute value.
			mTargetColor = mImage.color;
			mTargetColor.a =  _Xcurve.Evaluate (mfValue);
			mImage.color = mTargetColor;
		}
	}

	void OnDisable ()
	{
		StopAnimating ();
	}
}
