/*
 * Static access point to the confirmation screen and the second main menu panel; Instance is set
 * in Start, so other scripts can use it only after that.
 */
using UnityEngine;

public class GameMangerHandle : MonoBehaviour {

    public static GameMangerHandle Instance;

    void Start()
    {
        Instance = this;    
    }

    public GameObject AreYouSureScreen;
    public GameObject MainMenu2;
    // Update is called once per frame
    void Update ()
    {
        
    }
}
