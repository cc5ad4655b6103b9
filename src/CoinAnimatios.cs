/*
 * Flies this object from its start position to _Target's start position over 1/_AnimationSpeed
 * seconds, optionally lifting Y along _CurveY, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinAnimatios : MonoBehaviour
{

    [SerializeField] private AnimationCurve _CurveY;
    [SerializeField] private float _AnimationSpeed;
    [SerializeField] private bool IsYDirectionOff;
    public GameObject _Target;

    private Vector3 mStartPos;
    private Vector3 mEndPos;
    private bool mbIsBallMove;
    /// <summary>
    /// Peak lift: Y becomes start Y plus 2 × _CurveY(t), replacing the straight-line Y.
    /// </summary>
    private float mfHeightY = 2.0f;
    private float mfTime;

    private void Start()
    {
        mStartPos = transform.position;
        mEndPos = _Target.transform.position;
        mbIsBallMove = true;
    }

    Vector3 GetPos(Vector3 pStart, Vector3 pEnd, float pTime)
    {

        // Linear interpolation: t 0 gives pStart, t 1 gives pEnd, and t 0.5 gives the midpoint.
        return pStart + (pEnd - pStart) * pTime;

    }
    private void Update()
    {

        if (mbIsBallMove)
        {
            mfTime += Time.deltaTime * _AnimationSpeed;

            // Clamping t to 1 lands the last frame exactly on the target; Destroy takes effect
            // after this frame, so the position below is still written.
            if (mfTime > 1.0f)
            {
                mfTime = 1.0f;
                mbIsBallMove = false;

                Destroy(gameObject);
            }

            Vector3 pos = GetPos(mStartPos, mEndPos, mfTime);

            if(!IsYDirectionOff)
            {
                pos.y = mStartPos.y + (mfHeightY) * _CurveY.Evaluate(mfTime);
            }
           
            transform.position = pos;
        }
    }
}
