/*
 * Sets which main-menu buttons are visible at start, from the game mode and the name of the first
 * current screen manager. Its tournament handler saves the player profile, then loads the
 * tournament scene. The three checks are independent, so a later match can override an earlier
 * one.
 */
using UnityEngine;

public class ThisSceneHandle : MonoBehaviour 
{
	public GameObject QuickPlay,ChallengePlay,Tournament,Offline, OneOfOne,MenuButton,b1,b2,b3,b4,b5,b6,b7,b8,b9,Addcoin,ShopButton,AchievementBut,GameCenterBut;
    // Use this for initialization
	void Start () 
	{
		string ScreenName=UIHandler.Instance.MainScreenManager.GetCurrentManagers[0].name;
		
		if(JGameHandler.Instance._GameModeObj==JGameHandler.GameMode.JGame_Tournaments && ScreenName.Equals("MainMenu2"))
		{
			QuickPlay.SetActive(false);
			ChallengePlay.SetActive(false);
			OneOfOne.SetActive(false);
			Tournament.SetActive(true);
			Offline.SetActive(true);
			MenuButton.SetActive(false);
			Addcoin.SetActive(false);
		}
		// Scene index 2 always shows the achievement and game center buttons, whatever the mode.
		if(Application.loadedLevel==2)
		{
			AchievementBut.SetActive(true);
			GameCenterBut.SetActive(true);
		}
		if(JGameHandler.Instance._GameModeObj==JGameHandler.GameMode.FentaNorScene && ScreenName.Equals("MainMenu"))
		{
			QuickPlay.SetActive(true);
			ChallengePlay.SetActive(false);
			Tournament.SetActive(false);
			Offline.SetActive(false);
			OneOfOne.SetActive(false);
			MenuButton.SetActive(true);
			AchievementBut.SetActive(true); GameCenterBut.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	public void MenuButtonClicked()
	{		
	}
	public void TournamentClicked()
	{
		// Saves before LoadLevel replaces the current scene.
		PlayerProfilerHandler.Instance.SavePlayerInfo();
		Application.LoadLevel("FentaNorBeerPong");	
	}
	public void OfflineClicked()
	{
	}
}
