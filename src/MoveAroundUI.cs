/*
 * Moves the object's local position through the local positions of _TargetPoints, captured once in
 * Start, with speed read from _SpeedCurve over each leg's progress. Animate snaps to the first
 * point and restarts the movement coroutine. On reaching a point, MoveToNextTarget picks the next
 * index for ping-pong, loop or one-pass mode, resets leg progress and sets that leg's progress
 * step.
 */
using UnityEngine;
using System.Collections;

//Works only with RectTransform
public class MoveAroundUI : ActionScript {
	public GameObject[] _TargetPoints;
	public bool _LookAtTarget;
	public bool _Loop;
	public bool _PingPong;
	public AnimationCurve _SpeedCurve = new AnimationCurve();
	public bool _SelfStart = true;

	private Vector3[]  mV3_TargetPostions;
	private int mICount;
	private Transform mTOwnTransform;
	private float mfValue;
	private float mfSpeed;
	private float mfMultiplier;

	// Use this for initialization
	void Start () {
		mTOwnTransform = this.gameObject.transform;
		mV3_TargetPostions = new Vector3 [_TargetPoints.Length];
		for (int i = 0; i < _TargetPoints.Length; i++) {
			mV3_TargetPostions [i] = _TargetPoints [i].transform.localPosition;
		}
		if (_SelfStart) {
			Animate ();
		}
	}

	//Start animating
	public override void Animate ()
	{
		mICount = 0;
		// Snapping onto point 0 makes the first coroutine frame find the target reached and call
		// MoveToNextTarget, which sets mfMultiplier for the first leg.
		mTOwnTransform.localPosition = mV3_TargetPostions [mICount];
		StopCoroutine ("StartAnimation_Movment");
		StartCoroutine ("StartAnimation_Movment");
	}

	//Stop animating
	public override void StopAnimating ()
	{
		StopCoroutine ("StartAnimation_Movment");
	}

	IEnumerator StartAnimation_Movment()
	{
		while (true) {
			if (mTOwnTransform.localPosition != mV3_TargetPostions [mICount]) {
				// Adds 1/leg length per frame regardless of deltaTime; e.g. a 200-unit leg adds
				// 0.005 each frame.
				mfValue += mfMultiplier;
				mfSpeed = _SpeedCurve.Evaluate (mfValue);
				// The curve value acts as units per second; MoveTowards never overshoots, so the
				// equality check above is eventually met.
				mTOwnTransform.localPosition = Vector3.MoveTowards (mTOwnTransform.localPosition, mV3_TargetPostions [mICount], Time.deltaTime * mfSpeed);
			}

			else{
				MoveToNextTarget ();
			}

			yield return null;
		}
	}

	/// <summary>
	/// +1 steps forward through the points, -1 steps back in ping-pong mode.
	/// </summary>
	int mIDir =1;
	void MoveToNextTarget()
	{
		mICount+=mIDir;
		mfValue = 0f;
		if (_PingPong) {
			// e.g. 3 points: indices go 1, 2, then 3 clamps to 2 and direction flips; reaching 0
			// flips it forward again.
			if (mICount >= _TargetPoints.Length) {
				mIDir = -1;
				mICount = _TargetPoints.Length - 1;
				OnOneCycleComplete ();
			} else if (mICount <= 0) {
				mIDir = 1;
				mICount = 0;
				OnOneCycleComplete ();
			}
		}

		else if (_Loop) {
			if (mICount >= _TargetPoints.Length) {
				mICount = 0;
				OnOneCycleComplete ();
			}
		} 

		else if (mICount >= _TargetPoints.Length) {
			mICount = _TargetPoints.Length - 1;
			OnOneCycleComplete ();
			// In one-pass mode the index stays on the last point and the coroutine ends.
			StopAnimating ();
		}

		if (_LookAtTarget) {
			var difference = mV3_TargetPostions[mICount] - mTOwnTransform.localPosition;
			// Points the local x axis along the next leg.
			transform.right = difference;
		}
		mfMultiplier = 1f / Vector3.Distance (mV3_TargetPostions [mICount], mTOwnTransform.localPosition);
	}

	void OnOneCycleComplete()
	{
		
	}
}
