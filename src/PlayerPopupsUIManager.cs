/*
 * Shows a turn banner: the Player 1 text when the current player id is 0, and otherwise the Player
 * 2 text plus the opponent fire-mode note if that mode is on. The popup closes itself through
 * PopUpScreenManager after _FPopupLifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPopupsUIManager : GuiItemsManagerExtended
{
    public float _FPopupLifeTime;
    public GameObject _Player1Text;
    public GameObject _Player2Text;
    public GameObject _OpponentFireModeInfo;
    // Use this for initialization
    void Start()
    {
        BeginEntry(null);
        if (GameManager._instance._PlayersDataRef.GetCurrentPlayerID.Equals(0))
        {
            _Player1Text.SetActive(true);
            _Player2Text.SetActive(false);
        }
        else
        {
            _Player1Text.SetActive(false);
            _Player2Text.SetActive(true);
            if (GameManager._instance._IsOpponentFireModeActived)
            {
                _OpponentFireModeInfo.SetActive(true);
            }
        }
        // Invoke uses scaled time, so while timeScale is 0 the banner stays up until time resumes.
        Invoke("DisablePopup", _FPopupLifeTime);
    }



    void DisablePopup()
    {
        LoadNewScreen(gameObject.name, null, UIHandler.Instance.PopUpScreenManager);
    }

}
