/*
 * Image element whose only behavior is reading and writing the color of the Image on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIItemImage : GUIItem {
	private Image													mImage;

	void Start () {
		meGUIItemType = eGUI_ITEM_TYPE.Image;
		mImage = this.GetComponent<Image> ();
	}

	public override void SetColor( Color pValue){
		// Looked up again if still null, so coloring works before Start has cached it.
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
