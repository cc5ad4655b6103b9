/*
 * Spins the object about its local axes by Direction times Speed degrees each frame, so its rate
 * follows the frame rate.
 */
using UnityEngine;

public class UIRotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 Direction;
    [SerializeField]
    private float Speed;

    private Transform mTransform;
    void Start()
    {
        mTransform = transform;
    }
    void Update()
    {
        mTransform.Rotate(Direction*Speed,Space.Self);
    }
}
