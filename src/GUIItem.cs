/*
 * Base for menu elements: forwards pose commands to a GUIAnimator on the same object when one is
 * present, and gives neutral enable and color defaults that subclasses replace. Subclasses send
 * user events to the manager set by SetGUIItemManager.
 */
using UnityEngine;

public class GUIItem : MonoBehaviour {
	public GUIItemsManager									_GuiItemsManager;

	protected eGUI_ITEM_TYPE meGUIItemType;

	public virtual void SetEnable( bool pEnable){;
	}
	public virtual void SetColor( Color pValue){;
	}
	/// <summary>
	/// Items without a colored graphic report opaque white, so a pose whose color is white yields
	/// no color tween for them.
	/// </summary>
	public virtual Color GetColor(){
		return new Color( 1.0f, 1.0f, 1.0f, 1.0f);
	}
	public virtual void LoadAnimationStateType( eAnimatedStateType pType){
		GUIAnimator mAnimator = this.GetComponent<GUIAnimator> ();
		if (mAnimator != null) {
			mAnimator.LoadAnimationStateWithType (pType);
		}
	}
	public virtual void SetGUIItemManager( GUIItemsManager pManager){
		_GuiItemsManager = pManager;
	}

	/// <summary>
	/// Animates to state.
	/// </summary>
	/// <returns>The number of animations animated</returns>
	/// <param name="pType">P type.</param>
	/// <param name="pAction">P action.</param>
	/// <param name="pbImmediate">If set to <c>true</c> pb immediate.</param>
	public virtual int AnimateToState( eAnimatedStateType pType, System.Action pAction, bool pbImmediate){
		// Yields 0 or 1; without a GUIAnimator, or with no stored pose of pType, nothing runs and
		// pAction is never called.
		int mAnimates = 0;
		GUIAnimator mAnimator = this.GetComponent<GUIAnimator> ();
		if (mAnimator != null && mAnimator.AnimateToState( pType, pAction, pbImmediate)) {
			mAnimates++;
		}

		return mAnimates;
	}
	public virtual void SetAnimationStateWithType( eAnimatedStateType pType){
		GUIAnimator mAnimator = this.GetComponent<GUIAnimator> ();
		if (mAnimator != null) {
			mAnimator.SetAnimationStateWithType (pType);
		}
	}
}
