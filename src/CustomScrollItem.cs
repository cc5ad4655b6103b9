/*
 * Scales a scroll item by how near the scroll value is to its own slot: Start builds a curve that
 * stays at 1 but peaks at 1.5 mid-slice, and OnScrollValue multiplies the cached start scale by
 * it.
 */
using UnityEngine;

public class CustomScrollItem : MonoBehaviour {
	public int _NumItems;
	public int _ItemsIndex;
	public AnimationCurve _Curve;
	private bool mbActive;
	private Vector2 mRange = new Vector3(0f,1f);
	//Start will be called multiple times need to make sure 
	private Vector3 mStartScale = new Vector3(1f,1f,1f);

	void Start () {
		if (!mbActive) {
			_Curve = new AnimationCurve ();
			mbActive = true;
			// e.g. 5 items, index 2: slice 0.25, range 0.375 to 0.625, peak at 0.5.
			float lSizeOfEachslice = 1f / (_NumItems - 1);
			float lSmallTweak = _ItemsIndex * lSizeOfEachslice - lSizeOfEachslice / 2f;
			mRange.x = lSmallTweak;
			mRange.y = lSmallTweak + lSizeOfEachslice;
			mStartScale = this.transform.localScale;
			_Curve.AddKey (-1f, 1f);
			_Curve.AddKey (mRange.x, 1f);
			_Curve.AddKey (mRange.y, 1f);
			_Curve.AddKey ((mRange.x + mRange.y) / 2f, 1.5f);
			_Curve.AddKey (2f, 1f);

			// Rebuilding keys from time and value alone gives every key zero tangents.
			Keyframe[] keyFrames = new Keyframe[_Curve.keys.Length];
			for (int i = 0; i < keyFrames.Length; i++) {
				keyFrames [i] = new Keyframe (_Curve.keys [i].time, _Curve.keys [i].value);
			}
			_Curve.keys = keyFrames;
		}
	}

	public void OnScrollValue(float tValue)
	{
		if (mbActive) {
			this.transform.localScale = mStartScale * _Curve.Evaluate (tValue);
		}
	}
}
