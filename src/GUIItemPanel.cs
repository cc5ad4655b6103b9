/*
 * Container element that applies each call to its own animator and then to the GUIItem on each
 * direct child, so nested elements move as a group. The child list is cached in Awake and rebuilt
 * whenever poses are loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemPanel : GUIItem {
	[HideInInspector]
	public Transform[]												_ChildObjects;

	private Image													mImage;

	void Awake () {
		meGUIItemType = eGUI_ITEM_TYPE.Panel;
		mImage = this.GetComponent<Image> ();
		// Only direct children are cached; deeper descendants are reached because a child panel
		// repeats the same recursion.
		_ChildObjects = new Transform[this.transform.childCount];
		for (int i = 0; i < _ChildObjects.Length; i++) {
			_ChildObjects [i] = this.transform.GetChild (i);
		}
	}

	public override void SetEnable (bool pEnable){
		for (int i = 0; i < _ChildObjects.Length; i++) {
			GUIItem mItem = _ChildObjects [i].GetComponent<GUIItem> ();
			if (mItem != null) {
				mItem.SetEnable (pEnable);
			}
		}
	}
	public override void LoadAnimationStateType( eAnimatedStateType pType){
		GUIAnimator mAnimator = this.GetComponent<GUIAnimator> ();
		if (mAnimator != null) {
			mAnimator.LoadAnimationStateWithType (pType);
		}

		// Rebuilt here so the list matches the current children, including when Awake has not run.
		_ChildObjects = new Transform[this.transform.childCount];
		for (int i = 0; i < _ChildObjects.Length; i++) {
			_ChildObjects [i] = this.transform.GetChild (i);
		}

		for (int i = 0; i < _ChildObjects.Length; i++) {
			GUIItem mGUIItem = _ChildObjects [i].GetComponent<GUIItem> ();
			if (mGUIItem != null) {
				mGUIItem.LoadAnimationStateType (pType);
			}
		}
	}

	public override void SetGUIItemManager( GUIItemsManager pManager){
		_GuiItemsManager = pManager;
	}

	/// <summary>
	/// Animates to state.
	/// Please notice that the number returned is the
	/// sum of animation of Panel and its children
	/// </summary>
	/// <returns>The number of animations animated.</returns>
	/// <param name="pType">P type.</param>
	/// <param name="pAction">P action.</param>
	/// <param name="pbImmediate">If set to <c>true</c> pb immediate.</param>
	public override int AnimateToState( eAnimatedStateType pType, System.Action pAction, bool pbImmediate){
		// Each child receives the same pAction, so it is called once per animation started, and
		// the returned count tells the caller how many calls to wait for. Example: a panel with
		// its own animator and two animated children returns 3.
		int mAnimates = 0;
		GUIAnimator mAnimator = this.GetComponent<GUIAnimator> ();
		if (mAnimator != null && mAnimator.AnimateToState( pType, pAction, pbImmediate)) {
			mAnimates++;
		}
		for (int i = 0; i < _ChildObjects.Length; i++) {
			GUIItem mGUIItem = _ChildObjects [i].GetComponent<GUIItem> ();
			if (mGUIItem != null) {
				mAnimates += mGUIItem.AnimateToState( pType, pAction, pbImmediate);
			}
		}

		return mAnimates;
	}

	public override void SetColor( Color pValue){
		if (mImage == null) {
			mImage = this.GetComponent<Image> ();
		}
		mImage.color = pValue;
	}
	public override Color GetColor(){
		if (mImage == null) {
			mImage = this.GetComponent<Image> ();
		}
		return mImage.color;
	}
}
