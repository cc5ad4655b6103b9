/*
 * Stores named poses for one UI element and moves it between them. Each GUIAnimationState records
 * a full RectTransform layout plus color, delay, duration and curve. AnimateToState builds one
 * tween for each property that differs from its current value and calls the completion action when
 * the set finishes. LoadAnimationStateWithType snaps to a pose, and SetAnimationStateWithType
 * records the current layout as one. Color goes through the GUIItem on the same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorlaDex.CAction;

/// <summary>
/// One stored pose, serializable so the inspector can edit the array; _Position maps to
/// anchoredPosition3D and _Size to sizeDelta.
/// </summary>
[Serializable ()]
public class GUIAnimationState
{
	public float													_Delay											=0.0f;
	public eAnimatedStateType										_AnimatedStateType								= eAnimatedStateType.PTPreEnter;
	public AnimationCurve											_Curve											=  AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public Vector3													_Position										= new Vector3(0f, 0f, 0f);
	public Vector2													_Size											= new Vector2(1.0f, 1.0f);
	public Vector2													_AnchorMin										= new Vector2( 0f, 0f);
	public Vector2													_AnchorMax										= new Vector2( 1f, 1f);
	public Vector2													_Pivot											= new Vector2( 0.5f, 0.5f);
	public Vector3													_Rotation										= new Vector3(0f, 0f, 0f);
	public Vector3													_Scale											= new Vector3(1.0f,1.0f,1.0f);
	public Color													_Color											= new Color( 1f, 1f, 1f, 1f);
	public float													_AnimationTime									=1.0f;
}

public class GUIAnimator : MonoBehaviour {
	
	private RectTransform											mRectTransform;
	private GUIItem													mItem;
	private System.Action											mOnAnimationComplete;
	private GUIAnimationState										mTargetAnimationState;
	private CActionSet												mActionSet										= null;

	/// <summary>
	/// Looked up by _AnimatedStateType; when two entries share a type, the later one wins.
	/// </summary>
	public GUIAnimationState[]										_GUIAnimationState								=new GUIAnimationState[0] ;
	/// <summary>
	/// Record the last type loaded and whether a pose for it exists.
	/// </summary>
	[HideInInspector]
	public eAnimatedStateType										_EditorCurrentAnimationState;
	[HideInInspector]
	public bool														_EditorStateExisting;

	private GameObject												mGameobj;


	/// <summary>
	/// Cached for AnimateToState; the Load and Set methods fetch these again themselves, so they
	/// work without Awake.
	/// </summary>
	void Awake(){
		mRectTransform = GetComponent<RectTransform> ();
		mItem = GetComponent<GUIItem> ();
	}

	public bool AnimateToState( eAnimatedStateType pType, System.Action pActionComplete ,bool pbImmediate){
		// Any running action set is stopped first, so only the new request drives this element.
		if (mActionSet != null) {
			StopAllActions ();
		}
		mOnAnimationComplete = pActionComplete;
		mTargetAnimationState = GetAnimationStateWithType (pType);
		if (mTargetAnimationState != null) {
			List<CAction> mActionList = new List<CAction> ();
			float mfAnimationTime = mTargetAnimationState._AnimationTime;
			float mfDelayTime = mTargetAnimationState._Delay;
			// Immediate only shortens the delay to 0.01 s; the tweens still last _AnimationTime.
			if (pbImmediate) {
				mfDelayTime = 0.01f;
			}
			// Each property gets a tween only when its squared difference reaches 0.001. Example:
			// moving from (0,0,0) to (0,0.03,0) gives 0.0009, so no move tween is added.
			Vector3 mPositionDiff = mTargetAnimationState._Position - mRectTransform.anchoredPosition3D;
			if (Vector3.SqrMagnitude (mPositionDiff) >= 0.001f) {
				CRTMoveTo mMoveToAction = CRTMoveTo.MoveTo (mRectTransform, mTargetAnimationState._Position, mfAnimationTime);
				mActionList.Add (mMoveToAction);
			}

			Vector2 mSizeDiff = mTargetAnimationState._Size - mRectTransform.sizeDelta;
			if (Vector2.SqrMagnitude (mSizeDiff) >= 0.001f) {
				CRTChangeSizeTo mChangeSizeToAction = CRTChangeSizeTo.ChangeSizeTo (mRectTransform, mTargetAnimationState._Size, mfAnimationTime);
				mActionList.Add (mChangeSizeToAction);
			}

			Vector2 mAnchorMinDiff = mTargetAnimationState._AnchorMin - mRectTransform.anchorMin;
			Vector2 mAnchorMaxDiff = mTargetAnimationState._AnchorMax - mRectTransform.anchorMax;
			if (Vector2.SqrMagnitude (mAnchorMinDiff) >= 0.001f
				|| Vector2.SqrMagnitude (mAnchorMaxDiff) >= 0.001f) {
				CRTAnchorTo mChangeAnchorTo = CRTAnchorTo.ChangeAnchorTo (mRectTransform, mTargetAnimationState._AnchorMin, mTargetAnimationState._AnchorMax, mfAnimationTime);
				mActionList.Add (mChangeAnchorTo);
			}

			Vector2 mPivotDiff = mTargetAnimationState._Pivot - mRectTransform.pivot;
			if (Vector2.SqrMagnitude (mPivotDiff) >= 0.001f) {
				CRTPivotTo mPivotTo = CRTPivotTo.ChangePivotTo (mRectTransform, mTargetAnimationState._Pivot, mfAnimationTime);
				mActionList.Add (mPivotTo);
			}

			// Rotation is compared and stored as world-space Euler angles, not local ones.
			Vector3 mRotationDiff = mTargetAnimationState._Rotation - mRectTransform.eulerAngles;
			if (Vector3.SqrMagnitude (mRotationDiff) >= 0.001f) {
				CRTRotateTo mRotateTo = CRTRotateTo.Rotate (mRectTransform, mTargetAnimationState._Rotation, mfAnimationTime);
				mActionList.Add (mRotateTo);
			}

			Vector3 mScaleDiff = mTargetAnimationState._Scale - mRectTransform.localScale;
			if (Vector3.SqrMagnitude (mScaleDiff) >= 0.001f) {
				CRTScaleTo mScaleTo = CRTScaleTo.ScaleTo (mRectTransform, mTargetAnimationState._Scale, mfAnimationTime);
				mActionList.Add (mScaleTo);
			}

			// Color minus Color converts to Vector4, so alpha counts toward the threshold too.
			Vector4 mColorDiff = mTargetAnimationState._Color - mItem.GetColor();
			if( Vector4.SqrMagnitude( mColorDiff) >=0.001f){
				CUIChageColorTo mCUIChageColorTo = CUIChageColorTo.ChangeColorTo( mItem, mTargetAnimationState._Color, mfAnimationTime);
				mActionList.Add( mCUIChageColorTo);
			}

			// The delay runs first in a sequence, followed by the spawned group of tweens eased
			// with _Curve.
			CDelayTime mDelayTime = CDelayTime.Delay (mfDelayTime);
			CSpawnAction mSpawnAction = CSpawnAction.SpawnWithActions (mActionList);
			CEaseWRTCurve mEaseWRTCurve = CEaseWRTCurve.EaseWith (mSpawnAction, mTargetAnimationState._Curve);
			CSequence mSequence = CSequence.SequenceWithActions (mDelayTime, mEaseWRTCurve);
		
			// True is returned whenever the pose exists, even if the tween list is empty.
			mActionSet = CActionSet.CreateAndRunWithMainAction (mSequence, OnAnimationsComplete, eActionUpdateMode.Update_FPSIndependant);
			return true;
		}
		// No pose of this type: nothing starts and the completion action is not called here.
		return false;
	}
	void StopAllActions(){
		if (mActionSet != null) {
			mActionSet.Stop ();
			mActionSet = null;
		}
	}
	/// <summary>
	/// Stops and drops the set so a later request starts clean, then calls the caller's action,
	/// which may start the next animation here.
	/// </summary>
	void OnAnimationsComplete(){
		StopAllActions ();
		if (mOnAnimationComplete != null) {
			mOnAnimationComplete.Invoke ();
		}
	}
	void OnDestroy(){
		StopAllActions ();
	}

	/// <summary>
	/// Scans every entry without stopping early, so the last match is returned; null when none
	/// matches.
	/// </summary>
	public GUIAnimationState GetAnimationStateWithType( eAnimatedStateType pType){
		GUIAnimationState mRetVal = null;
		for (int i = 0; i < _GUIAnimationState.Length; i++) {
			if (_GUIAnimationState [i]._AnimatedStateType == pType) {
				mRetVal = _GUIAnimationState [i];
			}
		}
		return mRetVal;
	}
	/// <summary>
	/// Applies the pose at once with no tween, as BeginEntry does to place elements at their
	/// pre-enter pose; a type with no pose changes nothing except _EditorCurrentAnimationState.
	/// </summary>
	public void LoadAnimationStateWithType(eAnimatedStateType pType){
		_EditorCurrentAnimationState = pType;	
		mRectTransform = GetComponent<RectTransform> ();
		mItem = GetComponent<GUIItem> ();
		GUIAnimationState mTargetState = GetAnimationStateWithType (pType);
		if (mTargetState != null) {
			_EditorStateExisting = true;
			mRectTransform.anchoredPosition3D = mTargetState._Position;
			mRectTransform.anchorMin = mTargetState._AnchorMin;
			mRectTransform.anchorMax = mTargetState._AnchorMax;
			mRectTransform.pivot = mTargetState._Pivot;
			mRectTransform.sizeDelta = mTargetState._Size;
			mRectTransform.eulerAngles = mTargetState._Rotation;
			mRectTransform.localScale = mTargetState._Scale;
			mItem.SetColor (mTargetState._Color);
		}
	}

	/// <summary>
	/// Captures the element's current layout and color into the pose of pType, adding an entry with
	/// default delay, curve and duration when none exists; an existing entry keeps those three
	/// values.
	/// </summary>
	public void SetAnimationStateWithType (eAnimatedStateType pType){
		mRectTransform = GetComponent<RectTransform> ();
		mItem = GetComponent<GUIItem> ();
		GUIAnimationState mTargetState = GetAnimationStateWithType (pType);
		if (mTargetState == null) {
			_EditorStateExisting = true;
			mTargetState = new GUIAnimationState ();
			mTargetState._AnimatedStateType = pType;
			mTargetState._Position = mRectTransform.anchoredPosition3D;
			mTargetState._AnchorMin = mRectTransform.anchorMin;
			mTargetState._AnchorMax = mRectTransform.anchorMax;
			mTargetState._Pivot = mRectTransform.pivot;
			mTargetState._Size = mRectTransform.sizeDelta;
			mTargetState._Rotation = mRectTransform.eulerAngles;
			mTargetState._Scale = mRectTransform.localScale;
			mTargetState._Color = mItem.GetColor ();
			AddAnimationState (mTargetState);
		} else {
			_EditorStateExisting = true;
			mTargetState._Position = mRectTransform.anchoredPosition3D;
			mTargetState._AnchorMin = mRectTransform.anchorMin;
			mTargetState._AnchorMax = mRectTransform.anchorMax;
			mTargetState._Pivot = mRectTransform.pivot;
			mTargetState._Size = mRectTransform.sizeDelta;
			mTargetState._Rotation = mRectTransform.eulerAngles;
			mTargetState._Scale = mRectTransform.localScale;
			mTargetState._Color = mItem.GetColor ();
		}
	}

	/// <summary>
	/// Grows the array by one, copying existing entries, and appends tData at the end.
	/// </summary>
	void AddAnimationState( GUIAnimationState tData){
		GUIAnimationState[] mTempData = _GUIAnimationState;
		_GUIAnimationState = new GUIAnimationState[mTempData.Length + 1];
		for (int i = 0; i < mTempData.Length; i++) {
			_GUIAnimationState [i] = mTempData [i];
		}
		_GUIAnimationState [_GUIAnimationState.Length - 1] = tData; 
	}

	/// <summary>
	/// Builds an array without the entries of pType, copying entries of every other type in their
	/// order.
	/// </summary>
	public void RemoveAnimationState( eAnimatedStateType pType){
		GUIAnimationState mPickedState = GetAnimationStateWithType (pType);

		if ( mPickedState!= null) {
			_EditorStateExisting = false;
			GUIAnimationState[] mTempData = _GUIAnimationState;
			_GUIAnimationState = new GUIAnimationState[mTempData.Length - 1];
			int mNewArrIndex = 0;
			for( int i=0;i<mTempData.Length;i++){
				if (mTempData [i]._AnimatedStateType != pType) {
					_GUIAnimationState [mNewArrIndex] = mTempData [i];
					mNewArrIndex++;
				}
			}
			Array.Resize (ref _GUIAnimationState, mNewArrIndex);
		} else {
		}
	}
	public void ClearAllAnimationState(){
		_EditorStateExisting = false;
		_GUIAnimationState = new GUIAnimationState[0];
	}
}
