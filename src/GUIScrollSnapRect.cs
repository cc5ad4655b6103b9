/*
 * Component with empty Start and Update; it has no behavior.
 */
using UnityEngine;

public class GUIScrollSnapRect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
