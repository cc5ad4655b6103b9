using UnityEngine;

public class ActionScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void Animate () {

	}

	public virtual void StopAnimating()
	{

	}
}
