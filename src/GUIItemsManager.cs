/*
 * Controls one screen. On entry it snaps each direct child element to the pre-enter pose for the
 * current orientation and animates all of them to the post-enter pose; on exit it animates them to
 * the post-exit pose. It counts every animation started and fires the completion callbacks after
 * the last one finishes, and between transitions it polls the back key. Init must run before
 * SetEnable, since it caches the CanvasGroup and EventSystem; InitializeChildGUI links the
 * elements so their events arrive here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class GUIItemsManager : MonoBehaviour {
	
	/// <summary>
	/// ActionCompleteCallBack fires on every completed transition, before the per-call action
	/// passed to AnimateToState.
	/// </summary>
	public delegate void ActionComplete();	
	public ActionComplete											ActionCompleteCallBack;

	public Selectable												_FirstSelectable;
	public int														_RenderingOrder									= 0;

	[HideInInspector]
	public ScreenManager											_ScreenManager;

	private CanvasGroup												mCanvasGroup;
	protected int													miExpectedCallBacks								= 0;
	protected int													miCallBacks										= 0;
	
	protected bool													mbAnimating										= false;
	protected bool													mbInteractable									= true;
	protected System.Action											mActionCallBack;
	protected eGUIOrientation										mGUIOrientation;
	protected eAnimatedStateType									meAnimationState;
	protected EventSystem											mEventSystem;
	public bool														_OrientationLock								= true;

	#region Initialization & Animation
	/// <summary>
	/// Switches the canvas to camera space rendered by pCamera, and selects _FirstSelectable so
	/// keyboard or pad navigation starts there.
	/// </summary>
	public void Init( EventSystem pSystem, Camera pCamera){
		Canvas mCanvas = this.GetComponent<Canvas> ();
		mEventSystem = pSystem;
		if (mCanvas != null) {
			mCanvas.worldCamera = pCamera;
			mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			mCanvas.sortingOrder = _RenderingOrder;
		}
		mCanvasGroup = this.GetComponent<CanvasGroup> ();
		if (mCanvasGroup == null) {
			Debug.Log ("Add Canvas Group Component");
		}
		if (_FirstSelectable != null) {
			mEventSystem.SetSelectedGameObject (_FirstSelectable.gameObject);
		}
	}
	public void AssignFirstSelected( GameObject pSelectableObj){
		if (mEventSystem != null) {
			mEventSystem.SetSelectedGameObject (pSelectableObj);
		}
	}

	public void InitializeChildGUI(){
		// Reaches items at any depth, unlike the pose calls that pass through direct children and
		// panels; items on inactive objects are not included.
		GUIItem[] mAllChildItems = this.transform.GetComponentsInChildren<GUIItem> ();
		Debug.Log ("Child having GUI Item :  " + mAllChildItems.Length);
		for (int i = 0; i < mAllChildItems.Length; i++) {
			mAllChildItems [i].SetGUIItemManager (this);
		}
	}
	
	public void LoadAnimationStatetype( eAnimatedStateType pType){
		for (int i = 0; i < this.transform.childCount; i++) {
			GUIItem mGUIItem = this.transform.GetChild (i).GetComponent<GUIItem> ();
			if (mGUIItem != null) {
				mGUIItem.LoadAnimationStateType (pType);
			}
		}
	}
	/// <summary>
	/// Counts are rebuilt per call, so a new transition replaces the previous one's expected count
	/// and action.
	/// </summary>
	public void AnimateToState( eAnimatedStateType pType, System.Action pAction, bool pImmediate){
		mActionCallBack = pAction;
		miExpectedCallBacks = 0;
		mbAnimating = true;
		for (int i = 0; i < this.transform.childCount; i++) {
			GUIItem mGUIItem = this.transform.GetChild (i).GetComponent<GUIItem> ();
			if (mGUIItem != null) {
				miExpectedCallBacks += mGUIItem.AnimateToState( pType, OnAnimationCallBack, pImmediate);
			}
		}

		// The received count resets only after every child has started, and later completion calls
		// are measured against the total. Example: with three animations started, the callbacks
		// fire on the third call.
		miCallBacks = 0;
		// With nothing to animate, one direct call makes 1 >= 0, so completion is reported at once
		// and mbAnimating is cleared.
		if (miExpectedCallBacks == 0) {
			OnAnimationCallBack ();
		}
	}

	public void SetAnimationStateWithType (eAnimatedStateType pType){
		meAnimationState = eAnimatedStateType.PTPreEnter;
		for (int i = 0; i < this.transform.childCount; i++) {
			GUIItem mGUIItem = this.transform.GetChild (i).GetComponent<GUIItem> ();
			if (mGUIItem != null) {
				mGUIItem.SetAnimationStateWithType (pType);
			}
		}
	}

	public void OnAnimationCallBack(){
		miCallBacks++;
		if (miCallBacks >= miExpectedCallBacks) {
			mbAnimating = false;
			if (ActionCompleteCallBack != null) {
				ActionCompleteCallBack ();
			}
			if (mActionCallBack != null) {
				mActionCallBack ();
			}
		}
	}
	#endregion

	#region Event
	public virtual void OnSelectedEvent( GUIItem pItem){
		if (_ScreenManager != null) {

		}
	}
	public virtual void OnInputFieldEvent( GUIItem pItem, string pText){
		if (_ScreenManager != null) {
			Debug.Log ("Input Field: " + pItem.name + " Text: " + pText);
		}
	}
	/// <summary>
	/// The CanvasGroup switches input for every element under this object; enabling also restores
	/// the first selection.
	/// </summary>
	public virtual void SetEnable(bool pEnable){
		mbInteractable = pEnable;
		mCanvasGroup.interactable = mbInteractable;
		if (pEnable && _FirstSelectable != null) {
			mEventSystem.SetSelectedGameObject (_FirstSelectable.gameObject);
		}
	}
	protected virtual void SetPreEntry(){
		if ((mGUIOrientation == eGUIOrientation.Portrait)) {
			SetAnimationStateWithType( eAnimatedStateType.PTPreEnter);
		} else {
			SetAnimationStateWithType( eAnimatedStateType.LSPreEnter);
		}
	}
	/// <summary>
	/// Orientation is read first to pick the portrait or landscape pose pair; snapping to pre-enter
	/// before animating makes entry always start from the same pose.
	/// </summary>
	public virtual void BeginEntry( System.Action pAction = null){
		CheckScreenOrientation ();
		if (mGUIOrientation == eGUIOrientation.Portrait) {
			LoadAnimationStatetype(eAnimatedStateType.PTPreEnter);
			AnimateToState (eAnimatedStateType.PTPostEnter,pAction, false );
		} else {
			LoadAnimationStatetype(eAnimatedStateType.LSPreEnter);
			AnimateToState (eAnimatedStateType.LSPostEnter,pAction, false );
		}
	}
	/// <summary>
	/// Exit starts from wherever the elements currently are, with no snap.
	/// </summary>
	public virtual void BeginExit(System.Action pAction){
		CheckScreenOrientation ();
		if (mGUIOrientation == eGUIOrientation.Portrait) {
			AnimateToState (eAnimatedStateType.PTPostExit,pAction, false );
		} else {
			AnimateToState (eAnimatedStateType.LSPostExit,pAction, false );
		}
	}
	#endregion
	#region Update
	/// <summary>
	/// Back key and orientation checks are skipped during transitions and while disabled.
	/// </summary>
	void Update () {
		if (mbAnimating) {
			return;
		}
		if (!mbInteractable) {
			return;
		}
		CheckBackButtonStatus ();
		CheckScreenOrientation ();
	}
	public void CheckBackButtonStatus(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackButtonPressed ();
		}
	}
	public virtual void OnBackButtonPressed(){
	}
	/// <summary>
	/// Result: landscape exactly when Screen.width is greater than Screen.height, otherwise
	/// portrait, a square screen included. Example: 1920 by 1080 gives landscape.
	/// </summary>
	void CheckScreenOrientation(){
		mGUIOrientation = eGUIOrientation.Portrait;
		if (mGUIOrientation == eGUIOrientation.Portrait) {
			if (Screen.width > Screen.height) {
				mGUIOrientation = eGUIOrientation.LandScape;
				Debug.Log ("Change orientation to landscape");
			}
		} else if (mGUIOrientation == eGUIOrientation.LandScape) {
			if (Screen.height >= Screen.width ) {
				mGUIOrientation = eGUIOrientation.Portrait;
				Debug.Log ("Change orientation to portrait");
			}
		}

	}
	#endregion
}
