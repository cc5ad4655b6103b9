/*
 * Toggle element that can report a selection to its manager and sets the Toggle's interactivity in
 * SetEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemToggle : GUIItem {
	void Awake(){
		meGUIItemType = eGUI_ITEM_TYPE.Toggle;
	}

	public void CallBack(){
		_GuiItemsManager.OnSelectedEvent (this);
	}

	public override void SetEnable(bool pEnable){
		Toggle mToggle = this.GetComponent<Toggle> ();
		mToggle.interactable = pEnable;
	}

}
