/*
 * Swaps GUI screens by name: a matching outgoing manager is asked to exit, and only its exit
 * callback removes it and loads the next screen; with no match, the next screen loads at once.
 */
using UnityEngine;

public class GuiItemsManagerExtended : GUIItemsManager
{
    public void LoadNewScreen(string CurrentScreen, string NextScreen, ScreenManager mScreenmanager)
    {
        GuiItemsManagerExtended tManager = null;

        // No break, so with duplicate names the last match is the one exited.
        foreach (GuiItemsManagerExtended tItem in mScreenmanager.GetCurrentManagers)
        {
            if (tItem.name == CurrentScreen)
            {
                tManager = tItem;
            }
        }

        if (tManager != null)
        {
            tManager.BeginExit(() => cOnExitCallBack(tManager, NextScreen, mScreenmanager));
        }
        else
        {
            COnCallBack(NextScreen, mScreenmanager);
        }
    }

    /// <summary>
    /// Searches for the outgoing screen in mCurrentScreenManager but loads the next one into
    /// mScreenmanager, so the two managers can differ.
    /// </summary>
    public void LoadNewScreen(string CurrentScreen, string NextScreen, ScreenManager mScreenmanager, ScreenManager mCurrentScreenManager)
    {
        GuiItemsManagerExtended tManager = null;

        foreach (GuiItemsManagerExtended tItem in mCurrentScreenManager.GetCurrentManagers)
        {
            if (tItem.name == CurrentScreen)
            {
                tManager = tItem;
            }
        }

        if (tManager != null)
        {
            tManager.BeginExit(() => cOnExitCallBack(tManager, NextScreen, mScreenmanager));
        }
        else
        {
            COnCallBack(NextScreen, mScreenmanager);
        }
    }

    private void cOnExitCallBack(GUIItemsManager tManager, string NextScreen, ScreenManager curScreenManager)
    {
        // Removal goes through the exiting manager's own _ScreenManager; a null NextScreen just
        // closes the screen.
        tManager._ScreenManager.RemoveGUIItemManager(tManager.name);
        if (NextScreen != null)
        {
            curScreenManager.LoadGUIItemManager(NextScreen);
        }
    }

    private void COnCallBack(string NextScreen, ScreenManager curScreenManager)
    {
        curScreenManager.LoadGUIItemManager(NextScreen);
    }
}
