/*
 * Rotates a RectTransform by interpolating its eulerAngles, each axis on its own, from their
 * values at run time to stored final angles. Unlike the other actions here, it also offers
 * reverseAction, which builds a fresh rotate action. It follows the usual sequence: factory,
 * runAction, setCompletion with a fraction, and skipAction to finish.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    /// <summary>
    /// 旋转到目的角度
    /// </summary>
    public class CRTRotateTo : CAction
    {
        private RectTransform mTargetTransform;

        private Vector3 mvFinalRot = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvStartRot = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvDiffRot = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvCurRot = new Vector3(0.0f, 0.0f, 0.0f);
        
        public CRTRotateTo() { }

        public static CRTRotateTo Rotate(RectTransform pTargetTransform, Vector3 pEndRot, float pDuration)
        {
            CRTRotateTo lAction = new CRTRotateTo();
            lAction.actionWith(pTargetTransform, pEndRot, pDuration);
            return lAction;
        }

        protected void actionWith(RectTransform pTargetTransform, Vector3 pEndRot, float pDuration)
        {
            mvFinalRot.Set(pEndRot.x, pEndRot.y, pEndRot.z);
            mTargetTransform = pTargetTransform;
            _Duration = pDuration;
        }

        public override void runAction()
        {
            mvStartRot = mTargetTransform.eulerAngles;
            // The difference is computed before the duration check, so an immediate skip with zero
            // duration still lands on the final angles.
            mvDiffRot.Set(mvFinalRot.x - mvStartRot.x, mvFinalRot.y - mvStartRot.y, mvFinalRot.z - mvStartRot.z);

            if (_Duration <= 0.0f)
            {
                skipAction();
                return;
            }

            mfRate = 1.0f / _Duration;
            mfCompletion = 0.0f;

            meState = CAction.ActionState.ActionRun;
        }

        public override void setCompletion(float pfCompletion)
        {
            //当前进度
            mvCurRot.Set(mvDiffRot.x * pfCompletion, mvDiffRot.y * pfCompletion, mvDiffRot.z * pfCompletion);
            //当前实际的角度
            mvCurRot.Set(mvStartRot.x + mvCurRot.x, mvStartRot.y + mvCurRot.y, mvStartRot.z + mvCurRot.z);
            // Example: start z 10, final z 90 and difference 80, so fraction 0.5 gives z 50.
            mTargetTransform.eulerAngles = mvCurRot;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
        public override CAction reverseAction()
        {
            // The new action targets the negated final angles with the same duration, so final
            // (0,0,90) gives (0,0,-90). It reads its own start angles when it runs.
            CRTRotateTo lReverseRotateTo = Rotate(mTargetTransform, mvFinalRot * -1.0f, _Duration);
            return lReverseRotateTo;
        }
    }
}
