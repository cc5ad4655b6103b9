/*
 * Text element whose only behavior is reading and writing the color of the Text component, alpha
 * included.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemText : GUIItem {
	private Text													mText;

	void Awake(){
		meGUIItemType = eGUI_ITEM_TYPE.Text;
		mText = this.GetComponent<Text> ();
	}

	public override void SetColor( Color pValue){
		if (mText == null) {
			mText = this.GetComponent<Text> ();
		}
		mText.color = pValue;
	}
	public override Color GetColor(){
		if (mText == null) {
			mText = this.GetComponent<Text> ();
		}
		return mText.color;
	}
}
