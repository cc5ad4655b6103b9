/*
 * Exposes the inspector-assigned table transform of an environment prefab.
 */
using UnityEngine;

public class Environment : MonoBehaviour 
{
    [SerializeField]
    private Transform _Table;
    
    public Transform GetTable 
    {
        get
        {
            return _Table;
        }
    }
}
