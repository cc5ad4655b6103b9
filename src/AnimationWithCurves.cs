/*
 * Drives one transform property (position, rotation or scale) from three animation curves, one per
 * axis, sampled at a time that grows each frame. Start caches the transform and, if asked, its
 * starting values, then Animate restarts the coroutine chosen by _ModifyProperty. StopAnimating
 * and OnDisable stop that coroutine. Curve output is added to the cached start value, so curves
 * describe offsets.
 */
using UnityEngine;
using System.Collections;

public enum eProperty{
	Position,
	Rotation,
	Scale,
}

public class AnimationWithCurves : ActionScript
{
	//Property to animate
	public eProperty _ModifyProperty;
	//Animation curves
	public AnimationCurve _Xcurve,_Ycurve,_Zcurve;
	//Starts animating at gamestart
	public bool _SelfStart =true;
	//Add Initial Pos/Rot/Scale with current value
	public bool _ConsiderInialValues = true;

	//Internal References
	protected Transform mT_Transform;
	/// <summary>
	/// Scratch vector reused by every coroutine to hold the three sampled curve values.
	/// </summary>
	protected Vector3 mTargetVector = new Vector3(0f, 0f, 0f);
	protected Vector3 mTargetRot = new Vector3 (0f, 0f, 0f);
	protected Vector3 mInitialPos = new Vector3 (0f, 0f, 0f);
	protected Vector3 mInitialRot = new Vector3 (0f, 0f, 0f);
	protected Vector3 mInitialScale = new Vector3 (0f, 0f, 0f);

	//Animation time
	protected float mfValue;

	// Use this for initialization
	void Start () 
	{
		mT_Transform = this.transform;
		//Cache initial position
		if (_ConsiderInialValues) {
			// Cached only here, not in Animate, so later Animate calls keep using these values;
			// when _ConsiderInialValues is false they stay zero and the curves give absolute
			// values.
			mInitialPos = this.transform.position;
			mInitialRot = this.transform.eulerAngles;
			mInitialScale = this.transform.localScale;
		}
		if(_SelfStart)
			Animate();
	}

	//Start animation
	public override void Animate ()
	{
		mfValue = 0f;
		switch (_ModifyProperty)
		{
		case eProperty.Position:
			// Stopping by name first makes a repeat Animate restart from time zero instead of
			// leaving two coroutines writing the same property.
			StopCoroutine ("StartAnimation_Position");
			StartCoroutine ("StartAnimation_Position");
			break;

		case eProperty.Rotation:
			StopCoroutine ("StartAnimation_Rotation");
			StartCoroutine ("StartAnimation_Rotation");
			break;

		case eProperty.Scale:
			StopCoroutine ("StartAnimation_Scale");
			StartCoroutine ("StartAnimation_Scale");
			break;
		}
	}

	//Stop Animating
	public override void StopAnimating ()
	{
		// Only the coroutine matching the current _ModifyProperty is stopped.
		switch (_ModifyProperty)
		{
		case eProperty.Position:
			StopCoroutine ("StartAnimation_Position");
			break;

		case eProperty.Rotation:
			StopCoroutine ("StartAnimation_Rotation");
			break;

		case eProperty.Scale:
			StopCoroutine ("StartAnimation_Scale");
			break;
		}
		mfValue = 0f;
	}

	IEnumerator StartAnimation_Scale()
	{
		mfValue = 0f;

		while (true)
		{
			// Yielding before sampling means the first write lands one frame after starting, at
			// time deltaTime rather than 0.
			yield return null;

			// e.g. _TimeScale 0.5 makes a 2-second curve take 4 seconds, and 0 freezes the
			// property.
			mfValue += Time.deltaTime * AnimationStateController._TimeScale;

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

			mfValue += Time.deltaTime* AnimationStateController._TimeScale;

			mTargetVector.x = _Xcurve.Evaluate (mfValue);
			mTargetVector.y = _Ycurve.Evaluate (mfValue);
			mTargetVector.z = _Zcurve.Evaluate (mfValue);

			mT_Transform.position = mInitialPos + mTargetVector;
		}
	}

	IEnumerator StartAnimation_Rotation()
	{
		mfValue = 0f;

		while (true)
		{
			yield return null;

			mfValue += Time.deltaTime * AnimationStateController._TimeScale;

			mTargetVector.x = _Xcurve.Evaluate (mfValue);
			mTargetVector.y = _Ycurve.Evaluate (mfValue);
			mTargetVector.z = _Zcurve.Evaluate (mfValue);

			mT_Transform.eulerAngles = mInitialRot + mTargetVector;
		}
	}

	void OnDisable ()
	{
		StopAnimating ();
	}
}
