/*
 * Holds a static event-type field and static hooks for an opponent losing connection, going to
 * background or leaving, all with empty bodies.
 */
using UnityEngine;

public class Play1On1GameController : MonoBehaviour {

	public static eEventType _Play1On1Event;

	// Use this for initialization
	void Start () {
	}

	public static void SetEvent()
	{
	}

    public static void OnOpponentLostInternetConnection()
    {
    }

    public static void OnOpponentInBackground()
    {
    }
    
    public static void OnOpponentLeft()
    {
    }
}
