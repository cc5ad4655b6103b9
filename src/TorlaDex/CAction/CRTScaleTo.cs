/*
 * Scales a RectTransform by interpolating its localScale from its value at run time to a target
 * scale over a duration. It follows the usual sequence: factory, runAction, setCompletion with a
 * fraction, and skipAction to finish.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CRTScaleTo : CAction
    {
        private RectTransform mRectTransform;

        private Vector3 mvStartScale = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvEndScale = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvDiffScale = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 mvCurScale = new Vector3(0.0f, 0.0f, 0.0f);

        public CRTScaleTo() { }

        public static CRTScaleTo ScaleTo(RectTransform pTransform, Vector3 pScale, float pDuration)
        {
            CRTScaleTo lAction = new CRTScaleTo();
            lAction.actionWith(pTransform, pScale, pDuration);

            return lAction;
        }

        protected void actionWith(RectTransform pTransform, Vector3 pScale, float pDuration)
        {
            mRectTransform = pTransform;
            mvEndScale.Set(pScale.x, pScale.y, pScale.z);

            _Duration = pDuration;
        }

        public override void runAction()
        {
            mvStartScale = mRectTransform.localScale;
            // The difference comes before the duration check, so a zero-duration skip still lands
            // on the target.
            mvDiffScale.Set(mvEndScale.x - mvStartScale.x, mvEndScale.y - mvStartScale.y, mvEndScale.z - mvStartScale.z);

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
            mvCurScale.Set(mvStartScale.x + mvDiffScale.x * pfCompletion, mvStartScale.y + mvDiffScale.y * pfCompletion, mvStartScale.z + mvDiffScale.z * pfCompletion);

            mRectTransform.localScale = mvCurScale;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
