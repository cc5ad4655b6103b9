/*
 * Sways the camera about Z while the animation flag is on, at a rate tied to the quick-play fill
 * amount. Update adds amplitude × sin(...) to Z each frame and flips amplitude between +1 and -1
 * at small angles scaled by that fill. PauseCameraRotationInBounceShot and
 * ResumeCameraRotationAfterBounceShot bracket a bounce shot, and ResetCameraAngles snaps back to
 * the angle read in Start.
 */
using UnityEngine;
using ir.alsavia.lib.Unity.Scripts;

public class CameraRotation : MonoBehaviour
{
    [SerializeField] private float SpeedFactor;
    private QuickPlayUIManager QuickPlayRef;
    private bool isStartAnimation;
    private bool mIsRightSide, mIsLeftSide;
    private bool isSetInitialPos;

    private Quaternion rotation = Quaternion.identity;
    private Quaternion mInitialRotation = Quaternion.identity;
    private Quaternion CurrentRot = Quaternion.identity;
    private int amplitude;
    private float zRot;
    private float fillAmount;

    // Start is called before the first frame update
    void Start()
    {
        rotation.eulerAngles = transform.eulerAngles;
        mInitialRotation.eulerAngles = transform.eulerAngles;
        mIsRightSide = true;
        amplitude = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (isStartAnimation)
        {
            // The first active frame only fetches the reference and skips motion.
            if (QuickPlayRef == null)
            {
                QuickPlayRef = UIHandler.Instance._QuickPlayUIManagerRef;
                return;
            }
            if (QuickPlayRef != null)
            {
                fillAmount = QuickPlayRef.GetFillAmount;
                if (fillAmount <= 0)
                {
                    return;
                }
                // Capping fill at 0.5 caps the sine argument at SpeedFactor × 0.5 × Time.time.
                if(fillAmount > 0.5f)
                {
                    fillAmount = 0.5f;
                }
                // Each frame adds at most ±1 degree to Z. Unity reports eulerAngles in 0..360, so
                // small negative tilts read as values near 360, which the side checks below rely
                // on.
                zRot = rotation.eulerAngles.z + amplitude * Mathf.Sin(SpeedFactor * fillAmount * Time.time);

                rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, zRot);
                transform.eulerAngles = rotation.eulerAngles;
            }
            // The sway turns back from the right once Z is below 3 and at or above fill × 3; with
            // fill 0.5 that is between 1.5 and 3 degrees.
            if (mIsRightSide)
            {
                if (transform.eulerAngles.z < 3.0f)
                {
                    if (transform.eulerAngles.z >= QuickPlayRef.GetFillAmount * 3.0f)
                    {
                        mIsRightSide = false;
                        mIsLeftSide = true;
                        amplitude = -1;
                    }

                }
            }

            // Mirror of the right side near 360: with fill 0.5, the sway turns back once Z is
            // above 350 and at most 358.5.
            if (mIsLeftSide)
            {
                if (transform.eulerAngles.z > 350.0f)
                {
                    if (transform.eulerAngles.z <= 360.0f - QuickPlayRef.GetFillAmount * 3.0f)
                    {
                        mIsRightSide = true;
                        mIsLeftSide = false;
                        amplitude = 1;
                    }
                }
            }
        }

        if (isSetInitialPos)
        {
            CurrentRot.eulerAngles = Vector3.MoveTowards(CurrentRot.eulerAngles, mInitialRotation.eulerAngles, 5.0f * Time.deltaTime);
            transform.eulerAngles = CurrentRot.eulerAngles;

            if (CurrentRot.eulerAngles.z.Equals(mInitialRotation.eulerAngles.z))
            {
                isSetInitialPos = false;
            }

        }
    }

    public void StartAnimation()
    {
        isStartAnimation = true;
    }

    public void StopAnimation()
    {
        isStartAnimation = false;
    }

    public void ResetCameraAngles()
    {
        transform.eulerAngles = mInitialRotation.eulerAngles;
      
        isStartAnimation = false;
    }

    /// <summary>
    /// Stores the current angle in CurrentRot, the starting value for easing back to
    /// mInitialRotation.
    /// </summary>
    public void PauseCameraRotationInBounceShot()
    {
        isStartAnimation = false;
        CurrentRot.eulerAngles = transform.eulerAngles;

    }

    /// <summary>
    /// Restarts the sway with the right side marked active.
    /// </summary>
    public void ResumeCameraRotationAfterBounceShot()
    {
        isStartAnimation = true;
        mIsRightSide = true;
    }
}
