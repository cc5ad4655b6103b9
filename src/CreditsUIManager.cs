/*
 * Handles the credits popup: BackBut and hardware back both close it through the second popup
 * manager, MoreGamesBut sends a MoreGames request with an empty payload, and taps are ignored
 * while the screen is animating.
 */
using UnityEngine;

public class CreditsUIManager : GuiItemsManagerExtended {

	// Use this for initialization
	void Start () {
        BeginEntry();
	}

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonClick", 1.0f);
        switch (pItem.name)
        {
            case "BackBut":
                LoadNewScreen(transform.name, null, UIHandler.Instance.PopUpScreenManager2);
                break;
            case "MoreGamesBut":
                Debug.Log("More Games But");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.MoreGames, string.Empty);
                break;
            default:
                break;
        }
    }

    public override void OnBackButtonPressed()
    {
        LoadNewScreen(transform.name, null, UIHandler.Instance.PopUpScreenManager2);
    }
}
