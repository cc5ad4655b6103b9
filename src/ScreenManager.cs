using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

//This class stores a list of currently visible AdvancedGUIManagers
public class ScreenManager : MonoBehaviour
{
    //Reference to the current EventSystem
    public EventSystem _EventSystem;
    //Reference to the Main Camera
    public Camera _Camera;

    //List of GUIItemsManager Prefabs which merges into a single "Screen" 
    public GameObject[] _GUIItmManagerPrefabs = new GameObject[] { };
    //Meant to be different types of GUI panels, example: HUD,Main_Menu, Gameover,Credtis etc etc
    public string _DefaultScreen = string.Empty;
    public List<GUIItemsManager> mCurGUIItemsManagers = new List<GUIItemsManager>();

    // Use this for initialization
    void Start()
    {
        if (_DefaultScreen != string.Empty)
        {
            LoadGUIItemManager(_DefaultScreen);
        }
    }

    public List<GUIItemsManager> GetCurrentManagers
    {
        get { return mCurGUIItemsManagers; }
    }

    //Create a instance of the GUIItemsManagerPrefab 
    public void LoadGUIItemManager(string pName)
    {
        if (GetGUIItemManagerWithName(pName) == null)
        {
            GameObject lPrefabGO = GetGUIItemManagerPrefab(pName);
            if (lPrefabGO != null)
            {
                GameObject lInstance = GameObject.Instantiate(lPrefabGO);
                lInstance.name = lPrefabGO.name;
                lInstance.transform.SetParent(transform);
                GUIItemsManager lScript = lInstance.GetComponent<GUIItemsManager>();
                lScript.Init(_EventSystem, _Camera);
                mCurGUIItemsManagers.Add(lScript);
                lScript._ScreenManager = this;
            }
        }
    }

    //Close GUIItemManager that is currently open
    public void CloseGUIItemManager(string tManagerName)
    {
        GUIItemsManager lManager = GetGUIItemManagerWithName(tManagerName);
        if (lManager != null)
        {
            mCurGUIItemsManagers.Remove(lManager);
        }
    }

    public GUIItemsManager GetGUIItemManagerWithName(string pName)
    {
        GUIItemsManager lManager = null;
        foreach (GUIItemsManager lGUIItemManager in mCurGUIItemsManagers)
        {
            if (lGUIItemManager.name == pName)
            {
                lManager = lGUIItemManager;
            }
        }
        return lManager;
    }

    GameObject GetGUIItemManagerPrefab(string pName)
    {
        GameObject lPrefabGO = null;
        for (int i = 0; i < _GUIItmManagerPrefabs.Length; i++)
        {
            if (_GUIItmManagerPrefabs[i].name == pName)
            {
                lPrefabGO = _GUIItmManagerPrefabs[i];
                break;
            }
        }
        return lPrefabGO;
    }


    //Remove specific GUIMManager from scene
    public void RemoveGUIItemManager(string pName)
    {
        GUIItemsManager lManager = null;
        foreach (GUIItemsManager lGUIItemManager in mCurGUIItemsManagers)
        {
            if (lGUIItemManager.name == pName)
            {
                lManager = lGUIItemManager;
            }
        }
        if (lManager != null)
        {
            mCurGUIItemsManagers.Remove(lManager);
            Destroy(lManager.gameObject);
        }
    }

    public void AnimationCompleteCallBack()
    {
       
    }

    //Call When you are done with current Managers and start using another one
    public void CloseScreenManager()
    {
        foreach (GUIItemsManager lAdvancedGUIManager in mCurGUIItemsManagers)
        {
            Destroy(lAdvancedGUIManager.gameObject);
        }
        mCurGUIItemsManagers.Clear();
    }

    //Enable/Disabled all GUIItemsManager is the current ScreenManager
    public void SetEnable(bool pEnable)
    {
        foreach (GUIItemsManager lAdvancedGUIManager in mCurGUIItemsManagers)
        {
            lAdvancedGUIManager.SetEnable(pEnable);
        }
    }

    //All GUIItemsManager will be usable
    public void EnableInput()
    {
        foreach (GUIItemsManager lAdvancedGUIManager in mCurGUIItemsManagers)
        {
            lAdvancedGUIManager.enabled = true;
            lAdvancedGUIManager.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    //All GUIItemsManager will not be usable
    public void DisableInput()
    {
        foreach (GUIItemsManager lAdvancedGUIManager in mCurGUIItemsManagers)
        {
            lAdvancedGUIManager.enabled = false;
            lAdvancedGUIManager.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }
}
