/*
 * Holds the scene's mode and, in Start, switches a shared ads flag for the session. With ads
 * enabled it sends one initialize request through ExternalInterfaceHandler, outside scene 0; with
 * ads disabled it clears the flag. Awake publishes the instance statically so other scripts can
 * read the mode. FentaNorConstants is a static set of flags and counters that keep their values
 * across scene loads.
 */
using UnityEngine;

public class GameSceneHandler : MonoBehaviour {

	/// <summary>
	/// GameStates.
	/// </summary>
	public enum eGameStates
	{
		None,
		NormalMode,
		M_Sports_Mode,
	};
	/// <summary>
	/// Set in the inspector; FentaNorHandler reads it to decide whether to load and show the
	/// tournament screens.
	/// </summary>
	public eGameStates _eGameStates;

	// Use this for initialization
	void Start ()
    {
        if (_AdsEnable)
        {
            // The static flag survives scene loads, so initialization is sent only once per run
            // and never from scene index 0.
            if (!FentaNorConstants._AdsLoaded && Application.loadedLevel != 0)
            {
                FentaNorConstants._AdsLoaded = true;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize, string.Empty, null);
                Debug.Log("Unity Initialize");
            }
        }
        else
        {
            // Clearing the flag lets a later scene with ads enabled initialize again.
            if (FentaNorConstants._AdsLoaded)
            {
                FentaNorConstants._AdsLoaded = false;
                Debug.Log("Unity DiInitialize");
            }
        }
	}

	private void UpdateValue()
	{
		FentaNorConstants._FentaNorMenuLoadCount += 1;
	}

	public static GameSceneHandler Instance;
	void Awake()
	{
		Instance = this;
	}
	
	private GameManager mgameManager;

    public bool _AdsEnable;
}
/// <summary>
/// Static fields last for the life of the app, so scenes use them to share state across reloads.
/// </summary>
public static class FentaNorConstants
{
    #region M-Sports Gaming Initialize
    public static string FENTANOR_GAME_ID = "YOUR_FENTANOR_GAME_ID";
	public static string FENTANOR_GAME_SECRET_IOS = "YOUR_FENTANOR_GAME_SECRET_IOS";
	public static string FENTANOR_GAME_SECRET_ANDROID = "YOUR_FENTANOR_GAME_SECRET_ANDROID";

    public static bool _GUILoad = false;
    public static bool _BallEnvReset = false;

    public static int _BallCount = 0;
    /// <summary>
    /// Read by FentaNorHandler.LoadScene; only a count of zero takes the pre-play and game-over
    /// replay path.
    /// </summary>
    public static int _FentaNorMenuLoadCount = 0;
    public static bool _AdsLoaded = false;
    public static bool _OnLaunchLoaded = false;
    public static bool _BackButtonEnable = false;
    #endregion
}
