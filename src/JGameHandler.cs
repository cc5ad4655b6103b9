/*
 * Publishes the current game mode through a static Instance set in Start; LayoutScript reads it to
 * pick the end-of-game buttons.
 */
using UnityEngine;

public class JGameHandler : MonoBehaviour {

    void Start()
    {
        Instance = this;
    }

    static public JGameHandler Instance;

    public enum GameMode
    {
        MainScene,
        NormalScene,
        FentaNorScene,
        MQuickplayScene, OScene, LocalArcade, JGame_Tournaments,
    }
    public GameMode _GameModeObj;
	
	void Update () 
    {
		
	}
}
