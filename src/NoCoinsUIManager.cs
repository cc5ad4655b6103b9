/*
 * Plays an error sound on start and, 1.5 seconds later, closes itself by calling LoadNewScreen
 * with a null target.
 */
using System.Collections;
using UnityEngine;

public class NoCoinsUIManager : GuiItemsManagerExtended
{
    private void Start()
    {
        BeginEntry(null);
        StartCoroutine(DestroyPopup());
        SoundManager.Instance.PlaySFX("Error", 1f);
    }

    IEnumerator DestroyPopup()
    {
        yield return new WaitForSeconds(1.5f);
        LoadNewScreen(transform.name, null, _ScreenManager);
    }
}
