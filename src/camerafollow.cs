/*
 * Moves the camera after _followObject each frame under three independent switches. startfollow
 * and startAiFollow run the same lerped chase with LookAt, and _mFollowTarget holds a point 0.75
 * above and 1 behind the target while turning to face it. During a chase the goal keeps its last Y
 * while the target is below _copmareYpos.
 */
using UnityEngine;

public class camerafollow : MonoBehaviour {
   public Transform _followObject;
   public float _movingspeed;
   public float _followSpeed;
   public float _copmareYpos;

    Vector3 runningpoint;
    public bool camfollowd;
    public bool SetTarget1;
    float Time1;
    float _distance;
    bool o1, ki;


    bool startfollow;
    bool startAiFollow;
    bool _mLookatTarget;
    bool _mFollowTarget;

    /// <summary>
    /// Public wrappers so other scripts can switch each follow mode.
    /// </summary>
    public bool _followAI
    {
        get { return startAiFollow;  }
        set { startAiFollow = value; }

    }

    public bool _Startfollow
    {
        get { return startfollow; }
        set { startfollow = value; }
    }

    public bool _lookAtTarget
    {
        get { return _mLookatTarget; }
        set { _mLookatTarget = value; }
    }

    public bool _followTarget
    {
        get { return _mFollowTarget; }
        set { _mFollowTarget = value; }
    }

     
	
	// Update is called once per frame
	void Update () {

      
        if (startfollow)
        {
            runningpoint.x = _followObject.position.x;
            if (_followObject.position.y >= _copmareYpos)
            {
                runningpoint.y = _followObject.position.y;
            }
            runningpoint.z = _followObject.position.z;

            // Lerp by _movingspeed × deltaTime closes a fixed fraction of the gap each frame: at 2
            // and 60 fps, about 3.3% per frame, easing in without ever quite arriving.
            transform.position = Vector3.Lerp(transform.position, runningpoint, _movingspeed * Time.deltaTime);
            transform.LookAt(_followObject);
        }


        // If both follow flags are set, the same chase runs twice in one frame.
        if(startAiFollow)
        {


            runningpoint.x = _followObject.position.x;
            if (_followObject.position.y >= _copmareYpos)
            {
                runningpoint.y = _followObject.position.y;
            }

            runningpoint.z = _followObject.position.z;

            transform.position = Vector3.Lerp(transform.position, runningpoint, _movingspeed * Time.deltaTime);
            transform.LookAt(_followObject);
        }


        if (_mFollowTarget)
        {
            Quaternion lookRot = Quaternion.LookRotation(_followObject.position - transform.position);
            // Rotation eases by 7 × deltaTime, independent of _movingspeed.
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRot, 7 * Time.deltaTime);

            // Keeps the camera's own X while aiming for target Y + 0.75 and target Z − 1.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, _followObject.position.y + 0.75f, _followObject.position.z - 1.0f), _movingspeed * Time.deltaTime);

        }

    }
}
