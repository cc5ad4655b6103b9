/*
 * Shows the current arcade round number each time the popup is enabled, then hides its own
 * GameObject one second later through a delayed Invoke by method name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeRoundsPopupUIManager : GuiItemsManagerExtended {

    public Text _RoundsText;
    private Vector3 mv3InitialPos;
    private Vector3 mv3TargetPos;

    #region UNITY_CALLBACKS

    void OnEnable()
    {
        _RoundsText.text = "ROUND " + GameManager._instance._PlayersDataRef.GetArcadePatternsCount;
        Invoke("CustumDisable", 1.0f);
    }

    private void CustumDisable()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
