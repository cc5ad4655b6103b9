/*
 * Moves a RectTransform's anchoredPosition3D from its value at run time to a target position over
 * a duration. It follows the usual sequence: factory, runAction, setCompletion with a fraction, and
 * skipAction to finish.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CRTMoveTo : CAction
    {
        private RectTransform mRectTransform;

        private Vector3 mvStartPos = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvEndPos = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvDiffPos = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvCurPos = new Vector3(0.0f, 0.0f, 0.0f);

        public CRTMoveTo() { }

        public static CRTMoveTo MoveTo(RectTransform pTransform, Vector3 pPosition, float pDuration)
        {
            CRTMoveTo lAction = new CRTMoveTo();
            lAction.actionWith(pTransform, pPosition, pDuration);

            return lAction;
        }

        protected void actionWith(RectTransform pTransform, Vector3 pPosition, float pDuration)
        {
            mRectTransform = pTransform;
            mvEndPos.Set(pPosition.x, pPosition.y, pPosition.z);

            _Duration = pDuration;
        }

        public override void runAction()
        {
            mvStartPos = mRectTransform.anchoredPosition3D;
            // The difference comes before the duration check, so a zero-duration skip still lands
            // on the target.
            mvDiffPos.Set(mvEndPos.x - mvStartPos.x, mvEndPos.y - mvStartPos.y, mvEndPos.z - mvStartPos.z);

            if (_Duration <= 0.0f)
            {
                skipAction();

                return;
            }

            meState = CAction.ActionState.ActionRun;

            mfCompletion = 0.0f;
            mfRate = 1.0f / _Duration;
        }

        public override void setCompletion(float pfCompletion)
        {
            mvCurPos.Set(mvStartPos.x + mvDiffPos.x * pfCompletion, mvStartPos.y + mvDiffPos.y * pfCompletion, mvStartPos.z + mvDiffPos.z * pfCompletion);

            mRectTransform.anchoredPosition3D = mvCurPos;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
