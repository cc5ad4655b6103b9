/*
 * Button item that forwards clicks to _GuiItemsManager.OnSelectedEvent and shows its first child's
 * Image as a highlight only while selected. Awake sets the item type, hooks the click listener,
 * caches its own Image for SetColor and GetColor, and looks up the child Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class GUIItemButtonCustom4 : GUIItem, IDeselectHandler, ISelectHandler
{
    private Image mImage;
    private Button mButton;
    private Image mChildImage;

    private void Awake()
    {
        meGUIItemType = eGUI_ITEM_TYPE.Button;
        mButton = GetComponent<Button>();
        if (mButton != null)
        {
            mButton.onClick.AddListener(ButtonClickCallBack);
        }
        mImage = GetComponent<Image>();

        // Checking childCount first keeps GetChild(0) from being called on an object with no
        // children.
        if (transform.childCount > 0 && transform.GetChild(0).GetComponent<Image>() != null)
        {
            mChildImage = transform.GetChild(0).GetComponent<Image>();
        }
        else
        {
            // Without a usable child Image, mChildImage stays null and the select handlers do
            // nothing.
            Debug.Log("Either No Child Attached or First Child didnt have a Image Component");
        }
    }

    //When gameObject Specified is clicked
    public void ButtonClickCallBack()
    {
        _GuiItemsManager.OnSelectedEvent(this);
    }

    public override void SetEnable(bool pEnable)
    {
        mButton.interactable = pEnable;
    }

    public override void SetColor(Color pValue)
    {
        if (mImage == null)
        {
            mImage = GetComponent<Image>();
        }
        mImage.color = pValue;
    }

    public override Color GetColor()
    {
        if (mImage == null)
        {
            mImage = GetComponent<Image>();
        }
        return mImage.color;
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (mChildImage != null)
        {
            // Enabling the Image component shows the highlight without touching the child
            // GameObject's active state.
            mChildImage.enabled = true;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (mChildImage != null)
        {
            mChildImage.enabled =false;
        }
    }
}
