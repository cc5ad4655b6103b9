/*
 * Destroys its game object _fLifeTime seconds after Start.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour {

    public float _fLifeTime;


	void Start ()
    {
        Invoke("SelfDestroy", _fLifeTime);
	}


    void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
