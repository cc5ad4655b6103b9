/*
 * Chooses which end-screen buttons appear each time this object is enabled, using the mode held by
 * JGameHandler. In FentaNorScene mode only the new retry button shows. In any other mode home,
 * restart and share show and the new retry button is hidden. The game center button is hidden in
 * both cases.
 */
using UnityEngine;

public class LayoutScript : MonoBehaviour {

	void Start () 
    {
	
	}

    void OnEnable()
    {
        // Runs on every enable, so showing the panel again reapplies the choice;
        // JGameHandler.Instance must already be set.
        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            NewRetry.SetActive(true);
            HomeButton.SetActive(false);
            Restart.SetActive(false);
            GameCenter.SetActive(false);
            ShareButton.SetActive(false);
            
        }
        else
        {
            HomeButton.SetActive(true);
            Restart.SetActive(true);
            GameCenter.SetActive(false);
            ShareButton.SetActive(true);
            NewRetry.SetActive(false);
        }
    }
    public GameObject HomeButton;
    public GameObject Restart;
    public GameObject GameCenter;
    public GameObject ShareButton;
    public GameObject NewRetry;
	// Update is called once per frame
	void Update () 
    {
	
	}
}
