/*
 * Confirmation panel handler: Escape or No hides the panel held by GameMangerHandle, and Yes loads
 * the main menu scene.
 */
using UnityEngine;

public class AreYouSureScript : MonoBehaviour {

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Checked every frame, closing the panel on the frame the key goes down.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            GameMangerHandle.Instance.AreYouSureScreen.SetActive(false);
        }
	}

    public void YesClicked()
    {
        // Saves before LoadLevel replaces the current scene.
        PlayerProfilerHandler.Instance.SavePlayerInfo();
        Application.LoadLevel("MainMenuScene");
    }

    public void NoClicked()
    {
        GameMangerHandle.Instance.AreYouSureScreen.SetActive(false);
    }
}
