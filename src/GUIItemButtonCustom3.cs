/*
 * Button item that forwards clicks to _GuiItemsManager.OnSelectedEvent and plays an assigned
 * particle system while selected, stopping it on deselect. Awake sets the item type, hooks the
 * click listener and caches the Image used by SetColor and GetColor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class GUIItemButtonCustom3 : GUIItem, IDeselectHandler, ISelectHandler
{
    private Image mImage;
    private Button mButton;

    public ParticleSystem _Effect;

    private void Awake()
    {
        meGUIItemType = eGUI_ITEM_TYPE.Button;
        mButton = GetComponent<Button>();
        if (mButton != null)
        {
            mButton.onClick.AddListener(ButtonClickCallBack);
        }
        mImage = GetComponent<Image>();

        // A missing effect is only logged; OnSelect and OnDeselect check for null, so selection
        // still works without one.
        if (_Effect == null)
        {
            Debug.Log("No ParticleSystem Assigned");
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
        // Fetches the Image if it has not been cached yet.
        if (mImage == null)
        {
            mImage = GetComponent<Image>();
        }
        return mImage.color;
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (_Effect != null)
        {
            _Effect.Play();
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (_Effect != null)
        {
            // Stop halts emission; particles already emitted can finish their lifetime.
            _Effect.Stop();
        }
    }
}
