/*
 * Shows a popup with a randomly chosen text sprite and closes it after _FPopupLifeTime seconds
 * through the popup screen manager. _textSprites needs at least one entry, since the integer
 * Random.Range excludes its upper bound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPopupsUIManager : GuiItemsManagerExtended
{
    [SerializeField] float _FPopupLifeTime;
    [SerializeField] Image _textImage;
    [SerializeField] Sprite[] _textSprites;

    // Use this for initialization
    void Start()
    {
        BeginEntry();
        _textImage.sprite = _textSprites[Random.Range(0, _textSprites.Length)];
        Invoke("DisablePopup", _FPopupLifeTime);
    }

    private void DisablePopup()
    {
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
    }
}
