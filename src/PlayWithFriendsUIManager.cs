/*
 * Builds a list of friend entries under a holder object and routes button presses to other
 * screens. Awake creates the entries, moves the holder down to make room for them, then
 * initialises the child GUI items. Start runs the entry step. Presses are ignored while the screen
 * is animating.
 */
using UnityEngine;

public class PlayWithFriendsUIManager : GuiItemsManagerExtended
{
    public int _TotalFriendsCount;
    public GameObject _Friend;
    public GameObject _ItemsHolder;

    private void Awake()
    {
        // Makes _TotalFriendsCount copies of the prefab, named "0", "1", and so on; a count of
        // zero or less creates none.
        for (int l_Index = 0; l_Index < _TotalFriendsCount; ++l_Index)
        {
            GameObject lFriend = Instantiate(_Friend);
            lFriend.transform.parent = _ItemsHolder.transform;
            // Setting the parent keeps the world position and can change the local scale, so the
            // scale is set back to one.
            lFriend.transform.localScale = new Vector3(1f, 1f, 1f);
            lFriend.transform.name = string.Empty + l_Index;
        }
        Vector3 lHolderPosition = _ItemsHolder.transform.position;
        // Shifts the holder down by 124 units per entry, so 5 friends move it down by 620.
        lHolderPosition.y -= _TotalFriendsCount * 124;
        _ItemsHolder.transform.position = lHolderPosition;
        // Runs after the entries exist, so they are present as children when the GUI items are
        // initialised.
        InitializeChildGUI();
    }
    // Use this for initialization
    private void Start()
    {
        BeginEntry();
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating) return;
        SoundManager.Instance.PlaySFX("ButtonClick");
        switch (pItem.name)
        {
            // Only the profile and back buttons open a screen; the others play the click sound and
            // do nothing else.
            case "ProfileButton":
                LoadNewScreen(transform.name, "PlayerProfile", _ScreenManager);
                break;
            case "AddCoinsBut":
                break;
            case "SettingsBut":
                break;
            case "ShopBut":
                break;
            case "GameCenterBut":
                break;
            case "BackBut":
                LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
                break;
            default:
                break;
        }
    }
}
