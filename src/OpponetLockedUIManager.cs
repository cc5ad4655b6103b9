/*
 * Calls BeginEntry on start, then one second later passes this object's name and _ScreenManager to
 * LoadNewScreen.
 */
using System.Collections;
using UnityEngine;

public class OpponetLockedUIManager : GuiItemsManagerExtended
{
    private void Start()
    {
        BeginEntry(null);
        StartCoroutine(DestroyPopup());
    }

    IEnumerator DestroyPopup()
    {
        // Scaled time: with Time.timeScale at zero this wait never ends.
        yield return new WaitForSeconds(1.0f);
        LoadNewScreen(transform.name, null, _ScreenManager);
    }

}
