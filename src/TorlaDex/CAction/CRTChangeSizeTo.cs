/*
 * Resizes a RectTransform by interpolating its sizeDelta from the value it holds at run time to a
 * stored target. The factory and actionWith record the target and duration, and runAction captures
 * the start and the difference. setCompletion applies a fraction, and skipAction applies 1.0 and
 * completes.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    /// <summary>
    /// Change Rect size
    /// </summary>
    public class CRTChangeSizeTo : CAction
    {
        private RectTransform mRectTransform;

		private Vector2 mStartSize = new Vector2(0.0f, 0.0f);
        private Vector2 mEndSize = new Vector2(0.0f, 0.0f);
        private Vector2 mSizeDiff = new Vector2(0.0f, 0.0f);

		private Vector2 mCurSize = new Vector2(0.0f, 0.0f);

		public CRTChangeSizeTo() { }

        public static CRTChangeSizeTo ChangeSizeTo(RectTransform pTransform,Vector2 pSize,float pDuration)
        {
            CRTChangeSizeTo lAction = new CRTChangeSizeTo();
            lAction.actionWith(pTransform, pSize, pDuration);

            return lAction;
        }

        protected void actionWith(RectTransform pTransform,Vector2 pSize,float pDuration)
        {
            mRectTransform = pTransform;
            mEndSize = new Vector2(pSize.x, pSize.y);

            _Duration = pDuration;
        }

        public override void runAction()
        {
			// sizeDelta is the size relative to the anchors, so with stretched anchors it is not
			// the on-screen width and height.
			mStartSize = new Vector2(mRectTransform.sizeDelta.x,mRectTransform.sizeDelta.y);
            mSizeDiff.Set(mEndSize.x - mStartSize.x, mEndSize.y - mStartSize.y);

            if (_Duration <= 0.0f)
            {
                skipAction();

                return;
            }

            meState = CAction.ActionState.ActionRun;

            mfCompletion = 0.0f;
            // A duration of 2 seconds gives a rate of 0.5.
            mfRate = 1.0f / _Duration;
        }

        public override void setCompletion(float pfCompletion)
        {
            // Example: start (100,50), end (200,50) and fraction 0.25 give (125,50); fractions are
            // not clamped.
            mCurSize.x = mStartSize.x + mSizeDiff.x * pfCompletion;
            mCurSize.y = mStartSize.y + mSizeDiff.y * pfCompletion;

            mRectTransform.sizeDelta = mCurSize;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
