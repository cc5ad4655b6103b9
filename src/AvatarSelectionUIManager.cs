/*
 * Avatar picker screen. Start highlights the saved avatar. A click on CloseBut, or the back
 * button, closes the screen. Any other item's name is read as the new avatar ID: it is stored on
 * the profile, reported to the profile screen, and then the screen closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelectionUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private Image[] _BGs;
    [SerializeField]
    private Sprite _SelectedSprite;
    [SerializeField]
    private Sprite _DefaultSprite;

	// Use this for initialization
	void Start () 
	{
        BeginEntry(null);
        int tID = GameManager._instance._PlayerProfilerHandlerRef.PlayerAvatarID;
        // IDs start at 1 and 0 means none, so ID 3 highlights _BGs[2].
        if (tID != 0)
        {
            _BGs[tID - 1].sprite = _SelectedSprite;
        }
	}
	
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);

        if (pItem.name.Equals("CloseBut"))
        {
            OnClose();
        }
        else
        {
            int tID = 0;
            // A non-numeric item name leaves tID at 0, so 0 is stored as the avatar ID.
            int.TryParse(pItem.name, out tID);
            SetAvatarID(tID);
        }
    }

    void OnClose()
    {
        LoadNewScreen(this.transform.name, null, _ScreenManager);
        UIHandler.Instance.BackButtonPressedStatus = eBackButtonPressedStatus.None;
        UIHandler.Instance.SubMainScreenManager.EnableInput();
    }
    
    void SetAvatarID(int selectedAvatarID)
    {
        GameManager._instance._PlayerProfilerHandlerRef.PlayerAvatarID = selectedAvatarID;
        PlayerProileUIManager.mInstance.OnAvatarChanged();
        OnClose();
    }

    public override void OnBackButtonPressed()
    {
        OnClose();
    }
}
