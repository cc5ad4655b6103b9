/*
 * Hides the second main menu panel, held by GameMangerHandle, when the offline button is clicked.
 */
using UnityEngine;

public class MainMenu2 : MonoBehaviour {

	
	void Start ()
    {
	
	}

    void Update()
    {
       
    }
    
    public void OfflineClicked()
    {
       
        GameMangerHandle.Instance.MainMenu2.SetActive(false);
    }
}
