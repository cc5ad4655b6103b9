/*
 * Deactivates its own game object one second after each enabling.
 */
using UnityEngine;

public class DataSavingPopup : MonoBehaviour
{
	void OnEnable()
    {
        Invoke("Disable", 1f);
    }
    void Disable()
    {
        gameObject.SetActive(false);
    }

}
