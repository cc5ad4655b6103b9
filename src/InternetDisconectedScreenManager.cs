/*
 * Hides its own GameObject two seconds after each time it is enabled.
 */
using UnityEngine;

public class InternetDisconectedScreenManager : MonoBehaviour
{

	void OnEnable () {
        Invoke("DisableScreen", 2.0f);
	}

    void DisableScreen()
    {
        gameObject.SetActive(false);
    }
}
