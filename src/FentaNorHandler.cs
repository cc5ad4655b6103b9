/*
 * Connects the tournament mode's screen events to the game's UI. Start defers mLoadFentanor by a
 * short Invoke. In tournament mode that method shows the screen once while the shared shown flag
 * is clear; in other modes it clears the flag. The callbacks toggle the pre-play popup's play
 * button, handle game-over replay, switch to the game-over screen or return to the main menu.
 * mLowScoreReplayOption and _PlayAgainLoad carry the replay state between these callbacks.
 */
using UnityEngine;

public class FentaNorHandler : MonoBehaviour {
	
	//M-Sports API Calling Function
	public static FentaNorHandler Instance;
	void Awake()
	{
		Debug.Log ("Script is loaded. Setting delegate");
		Instance = this;
	}

	// Use this for initialization
	void Start ()
    {      
        // A 0.01 s delay runs the mode check after this frame's start-up.
        Invoke("mLoadFentanor", 0.01f);
	}
    void mLoadFentanor()
    {
        // _GUILoad is static, so reloading the scene in tournament mode skips init and show after
        // the first time.
        if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            if (!FentaNorConstants._GUILoad)
            {
                fentaNorInit();
            }
        }
        else
        {
            // Leaving tournament mode clears the flag, so returning later shows the screen again.
            DeInit();
            FentaNorConstants._GUILoad = false;
        }
        if (GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            if (!FentaNorConstants._GUILoad)
            {
                fentaNorShow();
            }
            // Set after showing, which blocks a second show until an error or a mode change clears
            // it.
            FentaNorConstants._GUILoad = true;

        }
    }
    /// <summary>
    /// Set by LoadScene and FentaNorHidden and cleared by FentaNorShown, once the replay option is
    /// on.
    /// </summary>
    public bool _PlayAgainLoad;

    public int _fentaNorScore;
	
	/// <summary>
	/// Turned on by LoadScene when it offers the replay button; after that, the shown and hidden
	/// callbacks update _PlayAgainLoad.
	/// </summary>
	private bool mLowScoreReplayOption = false;
	
	public void fentaNorInit()
	{
	}
	
	public void fentaNorShow()
	{
		Debug.Log("Calling FentaNorUnity.Show");
	}

	public void fentaNorGameStarted()
	{
		Debug.Log("Calling FentaNorUnity.GameStarted");
	}

	//For the Score
	public void fentaNorPostScore(int pTotalScore)
	{
		Debug.Log("Calling FentaNorUnity.PostScore");
	}

	public void FentaNorPlay()
	{
		Debug.Log("Sam Carter FentaNorDelegate: FentaNorPlay");
		// Only tournament mode reports the game start before the scene logic runs.
		if(GameSceneHandler.Instance._eGameStates == GameSceneHandler.eGameStates.M_Sports_Mode)
        {
            fentaNorGameStarted();                    
        }
        LoadScene();
    }
	
	public void FentaNorShown()
	{
		Debug.Log("FentaNorDelegate: FentaNorShown");
        // The popup is found by its full hierarchy path for each use, so the path must match the
        // scene exactly.
        if (GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup"))
        {
            GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup").GetComponent<PrePlayPopupUIManager>().PlayButtonDisable();
        }
		if(mLowScoreReplayOption)
		{
			if(GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup"))
			{
				GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup").GetComponent<PrePlayPopupUIManager>().PlayButtonDisable();
			}
			_PlayAgainLoad = false;
		}
    }
	
	public void FentaNorHidden()
	{
		Debug.Log("FentaNorDelegate: FentaNorHidden");
		if(mLowScoreReplayOption)
		{
			if(GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup"))
			{
				GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup").GetComponent<PrePlayPopupUIManager>().PlayButtonEnable();
			}
			_PlayAgainLoad = true;
		}
    }

	public void DeInit()
	{
	}
	
	public void LoadScene()
	{
        if (GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup"))
		{
            GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup").GetComponent<PrePlayPopupUIManager>().PlayButtonEnable();
		}
		// The replay branch runs only while the menu load count is zero.
		if (FentaNorConstants._FentaNorMenuLoadCount == 0)
        {
            if (GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup"))
            {
                GameObject.Find("NewUI/ScreenManagers/MainScreenManager/PrePlayPopup").GetComponent<PrePlayPopupUIManager>().PlayButtonEnable();
            }
			else if(GameObject.Find("QuickPlayGameOver"))
			{
				Debug.Log("Lee Game Over Call is comming here");
				// More than 4 s after the game-over screen recorded _GameOverTime, the scene
				// reloads at once, e.g. 10.0 − 5.0 = 5.0 > 4.0. Within 4 s, the replay option and
				// the game-over screen's button are turned on instead.
				if(Time.realtimeSinceStartup - GameObject.Find("QuickPlayGameOver").GetComponent<QuickPlayGameOverUIManager>()._GameOverTime > 4.0f)
				{
					Debug.Log("PlayAgainCalling");
					// Cancels pending Invoke calls on this object, such as mLoadFentanor, before
					// the reload.
					CancelInvoke();
					Application.LoadLevel(Application.loadedLevel);
				}
				else
				{
					Debug.Log("PlayAgainCalling");
					mLowScoreReplayOption = true;
					_PlayAgainLoad = true;
					GameObject.Find("QuickPlayGameOver").GetComponent<QuickPlayGameOverUIManager>().EnableButtton();
				}
			}
		}
	}
	
	private void EnablePlayButton()
	{
    }
	
    public void ShowGUI()
    {
    }

	public void FentaNorPostScore()
	{
		Debug.Log("FentaNorDelegate: FentaNorPostScore");
		// Removes the countdown clone if it is still present before ending the level.
		if(GameObject.Find("CountDown(Clone)"))
		{
			Destroy(GameObject.Find("CountDown(Clone)"));
		}
		
		// The level is completed before the game-over screen is loaded by name.
		GameManager._instance.OnLevelComplete();
		UIHandler.Instance.LoadGameOverScreen("QuickPlayGameOver");
	}

    public void FentaNorError(string pStates)
    {
		Debug.Log ("pStates  " + pStates + "End");
		// Clears the shown flag so the tournament screen loads fresh next time, then returns to
		// the main menu.
		FentaNorConstants._GUILoad = false;
		DeInit();
		Application.LoadLevel("MainMenuScene");
	}

	private static double score = 0;
}
