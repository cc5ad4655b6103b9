/*
 * Input-field element that hands the text to its manager each time editing ends, and colors the
 * field's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemInputField : GUIItem {
	private Image													mImage;
	private InputField												mInputField;
	void Awake(){
		meGUIItemType = eGUI_ITEM_TYPE.InputField;
		mInputField = this.GetComponent<InputField> ();
		if (mInputField != null) {
			// onEndEdit passes the field's text, which SubmitString forwards with this item to
			// OnInputFieldEvent.
			mInputField.onEndEdit.AddListener (SubmitString);
		}
		mImage = this.GetComponent<Image> ();

	}
	public void SubmitString(string pText){
		_GuiItemsManager.OnInputFieldEvent (this, pText);
	}
	public override void SetEnable (bool pEnable){
		mInputField.interactable = pEnable;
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
