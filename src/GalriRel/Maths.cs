/*
 * Static vector helpers. InclinedPlaneVelocity builds a launch velocity from the range relation
 * for an inclined plane, and Maths moves a vector or a value part of the way toward a reference on
 * each call.
 */
using UnityEngine;

namespace GalriRel
{
    public class Projectile : MonoBehaviour
    {
        /// <summary>
        /// Speed squared is R·g·cos²α / (sin(2θ+α) − sin α), where α is the plane angle and θ the
        /// launch angle above the plane, both in degrees. The direction is the plane direction
        /// turned by θ about -pNormalAxis, and the result is divided by 1.15.
        /// </summary>
        public static Vector3 InclinedPlaneVelocity(Vector3 pInclinedPlaneDir, Vector3 pNormalAxis, float pInclinedPlaneAngle, float pProjectileAngleFrmPlane, float InclinedRange, float pGravity)
        {
            pNormalAxis = pNormalAxis.normalized;
            pInclinedPlaneDir = pInclinedPlaneDir.normalized;
            float pAngleCosVal = Mathf.Cos(Mathf.Deg2Rad * pInclinedPlaneAngle);
            float Rnum = InclinedRange * pGravity * pAngleCosVal * pAngleCosVal;

            float Rdenom = Mathf.Sin(Mathf.Deg2Rad * (2.0f * pProjectileAngleFrmPlane + pInclinedPlaneAngle)) - Mathf.Sin(Mathf.Deg2Rad * pInclinedPlaneAngle);

            pInclinedPlaneDir = Quaternion.AngleAxis(pProjectileAngleFrmPlane, -pNormalAxis) * pInclinedPlaneDir.normalized;

            // With R 10, g 9.81, α 0 and θ 45, this gives √(98.1 / 1) ≈ 9.9, or about 8.6 after
            // the divide. A θ of 0 makes the denominator 0.
            float sqrValue = Mathf.Sqrt(Mathf.Abs(Rnum / Rdenom));

            return (sqrValue * pInclinedPlaneDir) / 1.15f;
        }
    }

    public class Maths : MonoBehaviour
    {
        /// <summary>
        /// Rotates PCurrentV3 about pNormal toward PTowardsV3 by pCorrectionFactor of the angle
        /// between them; the sign of the cross product against pNormal picks the turn direction, so
        /// a factor of 0.5 with a 40° gap turns 20°.
        /// </summary>
        public static Vector3 VectorCorrection(Vector3 PCurrentV3, Vector3 PTowardsV3, Vector3 pNormal, float pCorrectionFactor)
        {
            Vector3 CorrectedV3;
            if (PCurrentV3.Equals(PTowardsV3))
            {
                CorrectedV3 = PTowardsV3;
            }
            else
            {
                float pDiffAngle = Vector3.Angle(PCurrentV3, PTowardsV3);
                pDiffAngle *= pCorrectionFactor;

                if (Vector3.Dot(Vector3.Cross(PCurrentV3, PTowardsV3), pNormal) > 0)
                {
                    PCurrentV3 = Quaternion.AngleAxis(pDiffAngle, pNormal) * PCurrentV3;
                }
                else
                {
                    PCurrentV3 = Quaternion.AngleAxis(pDiffAngle, -pNormal) * PCurrentV3;
                }

                CorrectedV3 = PCurrentV3;
            }
            return CorrectedV3;
        }

        /// <summary>
        /// Moves pCurrentValue by pCorrectionFactor of its distance to pRefValue: 10 toward 20 with
        /// a factor of 0.25 gives 12.5. With factors in 0..1, repeated calls approach the reference
        /// without passing it.
        /// </summary>
        public static float ValueCorrection(float pCurrentValue, float pRefValue, float pCorrectionFactor)
        {
            float CorrectedValue;
            if(pCurrentValue.Equals(pRefValue))
            {
                CorrectedValue = pRefValue;
            }
            else
            {
                if(pCurrentValue > pRefValue)
                {
                    pCurrentValue -= Mathf.Abs(pCurrentValue - pRefValue) * pCorrectionFactor;
                }
                else
                {
                    pCurrentValue += Mathf.Abs(pCurrentValue - pRefValue) * pCorrectionFactor;
                }
                CorrectedValue = pCurrentValue;
            }
            return CorrectedValue;
        }
    }
}
