/*
 * Moves a RectTransform's anchorMin and anchorMax together toward target values, packing both into
 * one Vector4 as (min.x, min.y, max.x, max.y). The factory stores the target and duration, and
 * runAction captures the start anchors and their difference. setCompletion interpolates between
 * them, and skipAction jumps to fraction 1.0 and completes.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    /// <summary>
    /// Change anchors
    /// </summary>
    public class CRTAnchorTo : CAction
    {
        private RectTransform mRectTransform;

        private Vector4 mStartAnchor = new Vector4(0, 0, 0, 0);
        private Vector4 mEndAnchor = new Vector4(0, 0, 0, 0);
        private Vector4 mAnchorDiff = new Vector4(0, 0, 0, 0);

		/// <summary>
		/// Reused buffers for the two anchor vectors written on each update.
		/// </summary>
		private Vector2 mCurAnchorMin = new Vector2(0, 0);
		private Vector2 mCurAnchorMax = new Vector2(0, 0);


		public CRTAnchorTo() { }

        public static CRTAnchorTo ChangeAnchorTo(RectTransform pTransform, Vector2 pAnchorMin,Vector2 pAnchorMax, float pDuration)
        {
            CRTAnchorTo lAction = new CRTAnchorTo();
            lAction.actionWith(pTransform, pAnchorMin,pAnchorMax, pDuration);

            return lAction;
        }

        protected void actionWith(RectTransform pTransform, Vector2 pAnchorMin, Vector2 pAnchorMax, float pDuration)
        {
            mRectTransform = pTransform;
			mEndAnchor = new Vector4(pAnchorMin.x,pAnchorMin.y,pAnchorMax.x,pAnchorMax.y);

            _Duration = pDuration;
        }

        public override void runAction()
        {
            // Current anchors are captured when the action runs, in the same packed order as
            // mEndAnchor.
            mStartAnchor = new Vector4(mRectTransform.anchorMin.x,mRectTransform.anchorMin.y,mRectTransform.anchorMax.x,mRectTransform.anchorMax.y);
            mAnchorDiff.Set(mEndAnchor.x - mStartAnchor.x, mEndAnchor.y - mStartAnchor.y, mEndAnchor.z - mStartAnchor.z,mEndAnchor.w-mStartAnchor.w);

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
            // The z and w of the packed vectors feed anchorMax: start max (1,1), end max (0.5,1)
            // and fraction 0.5 give anchorMax (0.75,1).
            mCurAnchorMin.x = mStartAnchor.x + mAnchorDiff.x * pfCompletion;
			mCurAnchorMin.y = mStartAnchor.y + mAnchorDiff.y * pfCompletion;
			mCurAnchorMax.x = mStartAnchor.z + mAnchorDiff.z * pfCompletion;
			mCurAnchorMax.y = mStartAnchor.w + mAnchorDiff.w * pfCompletion;

			mRectTransform.anchorMin = mCurAnchorMin;
			mRectTransform.anchorMax = mCurAnchorMax;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
