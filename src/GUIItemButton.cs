/*
 * Button element that reports clicks to its manager and colors its Image; both components are
 * looked up on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemButton : GUIItem {
	private Image													mImage;
	private Button													mButton;
	void Awake(){
		meGUIItemType = eGUI_ITEM_TYPE.Button;
		mButton = this.GetComponent<Button> ();
		if (mButton != null) {
			// Clicks reach the manager only after SetGUIItemManager has assigned it.
			mButton.onClick.AddListener (ButtonClickCallBack);
		}
		mImage = this.GetComponent<Image> ();

	}
	public void ButtonClickCallBack(){
		_GuiItemsManager.OnSelectedEvent (this);
	}
	public override void SetEnable (bool pEnable){
		mButton.interactable = pEnable;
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
