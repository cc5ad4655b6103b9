/*
 * Removes its GameObject three seconds after Start runs.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	void Start () {
        Destroy(gameObject, 3f);
	}
}
