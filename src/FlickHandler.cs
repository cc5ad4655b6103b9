/*
 * Builds an invisible touch plane in front of the player's camera and launches thrown objects
 * through their physics components. ActivateUserControl stores the object, camera and target
 * position, places the plane, then sets the Idle state, which shows the plane and enables this
 * component; the None state hides the plane and disables the component. FlickObject turns on
 * physics for an object, sets its velocity with an upward boost taken from ForceFactorial, and
 * switches the object's trail by the current game mode's fire setting. InitInputState uses the
 * plane, so ActivateUserControl must have created it before None or Idle is passed.
 */
using UnityEngine;
public class FlickHandler : MonoBehaviour
{
    [SerializeField]
    protected geInputState meInputState;

    public float mfProjectileAngle = 5f;
    public LayerMask _ControlPlaneLayer;
    public LayerMask _FlickObjLayer;
    public Vector3 _ControlPlaneScale;
    public bool _isDebugMode;

    protected Transform mFlickObject;
    protected Transform mControlPlane;
    protected Transform mUserCamera;

    protected Vector3 mv3FlickObjPos;
    protected Vector3 mv3TargetObjPos;

    [SerializeField]
    protected Vector3 mv3StartPoint;
    [SerializeField]
    protected Vector3 mv3EndPoint;

    protected Vector3 mv3ThrowPoint;
 
    protected float mfPlaneAngle;
   
    protected Ray mRay;
    protected RaycastHit hit;
    
    protected Vector3 mControlPlanePos;
    /// <summary>
    /// Scales the extra upward speed that FlickObject adds to a throw; FlickObject lowers any value
    /// above 1 to 1 before using it.
    /// </summary>
    private float mForceFactorial;

    public FlickHandler()
    {
    }

    public float ForceFactorial
    {
        get { return mForceFactorial; }
        set { mForceFactorial = value; }
    }

    public geInputState InputState
    {
        get { return meInputState; }
    }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Hold and Throw only record the state; neither changes the plane or the enabled flag.
    /// </summary>
    public virtual void InitInputState(geInputState state)
    {
        meInputState = state;

        switch (state)
        {
            case geInputState.None:
                mControlPlane.gameObject.SetActive(false);
                this.enabled = false;
                break;
            case geInputState.Idle:
                mControlPlane.gameObject.SetActive(true);
                this.enabled = true;
                break;
            
            case geInputState.Hold:
               break;
            case geInputState.Throw:
                break;
        }
    }

    void Update()
    {
    
    }


    public void FlickObject(Transform pObj, Vector3 pVelocity)
    {
        // While the game is in the background the object keeps its current collider and rigidbody
        // settings and gets no velocity.
        if (GameManager._instance.isGameinBackground) { return; }

        pObj.GetComponent<Collider>().enabled = true;
        pObj.GetComponent<Rigidbody>().isKinematic = false;
        pObj.GetComponent<Rigidbody>().useGravity = true;
       
        // Values above 1 are lowered to 1 and stored back; smaller values, negatives included,
        // pass through unchanged.
        if (ForceFactorial > 1f)
        {
            ForceFactorial = 1f;
        }

        // The boost is ForceFactorial * 1.2 on Y only: with ForceFactorial 3 it is first lowered
        // to 1, so 1.2 is added to the passed Y velocity.
        pObj.GetComponent<Rigidbody>().velocity = pVelocity + new Vector3(0, ForceFactorial * 1.2f, 0);
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.Arcade:
                if (UIHandler.Instance._QuickPlayUIManagerRef != null)
                {
                    if (UIHandler.Instance._QuickPlayUIManagerRef.IsFireModeEnabled )
                    {
                        SoundManager.Instance.PlaySFX("FireballThrow", 1f);
                        pObj.GetComponent<PongBallHandler>()._TrailRenderrer.SetActive(true);
                    }
                    else
                    {
                        pObj.GetComponent<PongBallHandler>()._TrailRenderrer.SetActive(false);
                    }
                }
                break;

            // In these two modes the trail is only switched on here, never off; PlayWithFriends
            // leaves it as it is.
            case eGameMode.PlayWinCash:
            case eGameMode.Play1On1:
                if (GameManager._instance._IsFireModeActived)
                {
                    SoundManager.Instance.PlaySFX("FireballThrow", 1f);
                    pObj.GetComponent<PongBallHandler>()._TrailRenderrer.SetActive(true);
                }
                break;

            case eGameMode.PlayWithFriends:
                break;
        }

       
    }


    public virtual void ActivateUserControl(Transform pFlickObject, Transform pUserCamera, Vector3 pTargetPos)
    {
        mFlickObject = pFlickObject;
        mv3TargetObjPos = pTargetPos;
        mUserCamera = pUserCamera;

        SetControlPlane();

        InitInputState(geInputState.Idle);
    }

    /// <summary>
    /// Creates the plane once and reuses it, re-aligning it to the camera on each call.
    /// </summary>
    void SetControlPlane()
    {
        if (mControlPlane == null)
        {
            mControlPlane = GameObject.CreatePrimitive(PrimitiveType.Quad).transform;

            // Removing the renderer makes the quad invisible while its collider still catches
            // rays.
            Destroy(mControlPlane.GetComponent<Renderer>());

            mControlPlane.name = "TouchPlane";
            mControlPlane.localScale = _ControlPlaneScale;
            mControlPlane.parent = transform;
            // value & -value keeps only the lowest set bit of the mask, and dividing the logs
            // gives that bit's index: a mask of 40 keeps 8, so the plane goes on layer 3.
            mControlPlane.gameObject.layer = Mathf.RoundToInt(Mathf.Log10(_ControlPlaneLayer.value & -_ControlPlaneLayer.value) / Mathf.Log10(2));
        }

        
        // Setup target plane
        mControlPlane.rotation = mUserCamera.rotation;
        // Faces the same way as the camera, one unit in front of it.
        mControlPlane.position = mUserCamera.position + mUserCamera.forward;
        
        mControlPlanePos = mControlPlane.position;
            
    }

    /// <summary>
    /// Moves an existing plane to a fixed pose; does nothing if no plane has been created yet.
    /// </summary>
    public void RestControlPlane()
    {
        if (mControlPlane != null)
        {
            mControlPlane.position = new Vector3(-0.03f, 2.61798f, -10.55031f);
            mControlPlane.eulerAngles = Quaternion.Euler(new Vector3(20, 0, 0)).eulerAngles;
        }
    }
}
