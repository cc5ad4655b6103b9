/*
 * Runs a looping vertical reel of images and, on request, slows it to a stop on one image. The
 * chosen image is handed to OpponentSelectionUIManager. The SliderMovement component on each image
 * reads `speed` every frame to move it. This class recycles images that pass the top and owns the
 * slowdown that DecreaseSpeed triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentSelectionScroller : MonoBehaviour
{
    public GameObject[] _Images;
    public float speed;

    private int mCurrentImageIndex;
    private int mLastImageIndex;

    [SerializeField]
    private Vector3 _FinalImagePos;
    [SerializeField]
    private OpponentSelectionUIManager OpponentUIRef;
    private bool isSetFinalPosition;
    private Vector3 mTargetImagePosition;
    private bool isDecreaseSpeed;
    private int index;
    // Use this for initialization

    void Start()
    {
        mCurrentImageIndex = 0;
        mLastImageIndex = _Images.Length - 1;
        // Vertical offset placed between a recycled image and the image last in line.
        mTargetImagePosition = new Vector3(0, -143.9f, 0);
    }

    void Update()
    {
        ChangePositions();
        if (isDecreaseSpeed)
        {
            // Speed drops 0.015 per frame until it reaches 0.5 or less. For example, starting from
            // 5 takes 300 frames.
            if (speed > 0.5f)
            {
                speed -= 0.015f;
            }
            else
            {
                isDecreaseSpeed = false;
                // Picks the highest-indexed image whose y is below -30. If no image qualifies,
                // index keeps its earlier value, which starts at 0.
                for (int i = 0; i < _Images.Length; i++)
                {
                    if (_Images[i].transform.localPosition.y < 0)
                    {
                        if (_Images[i].transform.localPosition.y < -30)
                        {
                            index = i;
                        }
                    }
                }
                OpponentUIRef.SetOpponentDetails(_Images[index].GetComponent<Image>());
                isSetFinalPosition = true;
            }
        }
        if (isSetFinalPosition)
        {
            SetFinalPositions();
        }
    }
    private void ChangePositions()
    {
        // Only the current index is tested each frame, so images must cross y 268 in array order.
        // A crossing image moves to just below the last one and becomes the new last.
        if (_Images[mCurrentImageIndex].transform.localPosition.y > 268f)
        {
            _Images[mCurrentImageIndex].transform.localPosition = _Images[mLastImageIndex].transform.localPosition + mTargetImagePosition;
            mLastImageIndex = mCurrentImageIndex;
            mCurrentImageIndex++;
            if (mCurrentImageIndex >= _Images.Length)
            {
                mCurrentImageIndex = 0;
            }
        }
    }
    void SetFinalPositions()
    {
        // The reel stops once the chosen image rises above y 0. Zeroing speed halts every
        // SliderMovement, and the chosen image's own mover is also disabled.
        if (_Images[index].transform.localPosition.y > 0)
        {
            speed = 0;
            _Images[index].GetComponent<SliderMovement>().enabled = false;
            isSetFinalPosition = false;
        }
    }
    public void DecreaseSpeed()
    {
        isDecreaseSpeed = true;
    }
}
