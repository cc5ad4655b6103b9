/*
 * Spins the object about its own axes each frame by _RotateDirection times _fSpeed, scaled per
 * second through deltaTime.
 */
using UnityEngine;

public class PowerUpRotator : MonoBehaviour
{
	public Vector3 _RotateDirection;
	public float _fSpeed;
	
	private Transform mTransform; 
	// Use this for initialization
	void Start () 
	{
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		mTransform.Rotate (_RotateDirection * _fSpeed * Time.deltaTime, Space.Self);
	}
}
