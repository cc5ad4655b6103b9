using UnityEngine;

public class AIFakeEventsHandler : MonoBehaviour {

    //Decides the Player status in Multiplayer which can be Internet status
	// and/OR Left the Game

    eOpponentFakeState mOpponentFakeState;

    public eOpponentFakeState OpponentFakeState
    {
        get
        {
            return mOpponentFakeState;
        }
        set
        {
            mOpponentFakeState = value;
        }
    }

    [SerializeField]
    bool flag;

    public void SetOpponentFakeState()
    {

    }

    void Update()
    {
        if(flag)
        {
            OnOpponentLostInternetConnection();

            flag = false;
        }
    }

    public void OnOpponentLostInternetConnection()
    {
		OpponentFakeState = eOpponentFakeState.LostInternetConnection;

		//Handle Opponent Lost net confition actions.
		GameManager._instance.OnOpponentLostNetConnecitonActions();

		Debug.Log("Load Opponent Lost Internet Connection info screeen");

        //Send the Player to warning screen to wait for a times
        Invoke("DecideOpponentConnectionStatus", Random.Range(2, 5));
        UIHandler.Instance.LoadOpponentNetConnectionStatus(false);
    }

	void DecideOpponentConnectionStatus()
    {
        //Update the Hint Message displaying to Player to retry for the 10 Seconds
        UIHandler.Instance.LoadOpponentNetConnectionStatus(true);

        if (Random.Range(0, 2).Equals(0))
        {
            //Demo for the Testing the actions which have to performed when the players Net is Back
            Debug.Log("Activate Control Game");
			GameManager._instance.OnOpponentNetReconnectActions();
        }
        else
        {
            //Opponent gave up to Play and left the Game which Does means He won't return in 10Secs
            GameManager._instance.OnLevelComplete();
        }  
    }

	public void OnOpponentQuitTheGame()
    {
		OpponentFakeState = eOpponentFakeState.OpponentQuitTheGame;
		UIHandler.Instance.LoadOpponentLeftInfoScreen ();
		//Show the screen that opponent as left the game and you the won.
    }
}
