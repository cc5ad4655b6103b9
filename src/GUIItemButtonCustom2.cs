/*
 * Button item that forwards clicks to _GuiItemsManager.OnSelectedEvent and shows an Outline while
 * selected. Awake sets the item type, hooks the click listener, caches the Image and Outline and
 * pushes the effect colour and distance into the Outline. SetColor and GetColor go through the
 * cached Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent(typeof(Outline))]
public class GUIItemButtonCustom2 : GUIItem, IDeselectHandler, ISelectHandler
{
    private Image mImage;
    private Button mButton;
    private Outline mOutline;

    public Color _EffectColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
    public Vector2 _EffectDistance = new Vector2(1.0f, -1.0f);

    private void Awake()
    {
        meGUIItemType = eGUI_ITEM_TYPE.Button;
        mButton = GetComponent<Button>();
        if (mButton != null)
        {
            mButton.onClick.AddListener(ButtonClickCallBack);
        }
        mImage = GetComponent<Image>();
        mOutline = GetComponent<Outline>();
        if (mOutline == null)
        {
            // Adds an Outline when missing so the next lines always have a component to configure.
            gameObject.AddComponent<Outline>();
            mOutline = GetComponent<Outline>();
        }
        // Copied only in Awake, so changing these fields afterwards leaves the Outline unchanged.
        mOutline.effectColor = _EffectColor;
        mOutline.effectDistance = _EffectDistance;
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
        // Looks the Image up again when the cached one is null, e.g. if called before Awake.
        if (mImage == null)
        {
            mImage = GetComponent<Image>();
        }
        return mImage.color;
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Awake leaves the Outline's enabled state untouched, so it shows whatever state it had
        // until the first selection change.
        mOutline.enabled = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        mOutline.enabled = false;
    }
}
