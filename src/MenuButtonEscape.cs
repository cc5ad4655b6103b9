/*
 * Behaviour with empty Start and Update, so it has no effect.
 */
using UnityEngine;

public class MenuButtonEscape : MonoBehaviour {

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
