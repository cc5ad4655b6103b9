/*
 * Five seconds after starting, calls LoadNewScreen with a null target and then tells GameManager
 * the level is complete.
 */
using System.Collections;
using UnityEngine;

public class OpponentLeftUIManager : GuiItemsManagerExtended
{
    void Start()
    {
        BeginEntry(null);
        StartCoroutine("DestroyScreen", 5);
    }

    IEnumerator DestroyScreen(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        LoadNewScreen(gameObject.name, null, _ScreenManager);
        GameManager._instance.OnLevelComplete();
    }
}
