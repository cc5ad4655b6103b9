/*
 * Each frame, moves its object along its own y axis by the scroller's current speed, and does
 * nothing once speed is zero or below.
 */
using UnityEngine;

public class SliderMovement : MonoBehaviour
{
    [SerializeField]
    private OpponentSelectionScroller scrollerRef;
    Transform myTrans;
    void Start()
    {
        myTrans = gameObject.transform;
    }

    void Update()
    {
        if (scrollerRef.speed > 0)
        {
            myTrans.Translate(new Vector3(0, scrollerRef.speed, 0));
        }
    }
}
