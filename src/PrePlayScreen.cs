/*
 * On start, hides the add-coin, free and profile buttons in FentaNorScene mode. In any other mode
 * it shows add-coin, keeps free hidden and leaves Profile as it was.
 */
using UnityEngine;

public class PrePlayScreen : MonoBehaviour {

    public  GameObject Addcoinbutton, freebutton,Profile;
	// Use this for initialization
    void Start()
    {

        if (JGameHandler.Instance._GameModeObj == JGameHandler.GameMode.FentaNorScene)
        {
            Addcoinbutton.SetActive(false);
            freebutton.SetActive(false);
            Profile.SetActive(false);
        }
        else
        {
            Addcoinbutton.SetActive(true);
            freebutton.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {

    }
}
