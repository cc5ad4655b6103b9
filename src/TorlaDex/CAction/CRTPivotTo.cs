/*
 * Shifts a RectTransform's pivot from its value at run time to a target pivot over a duration. It
 * follows the same sequence as the other actions here: factory, runAction, setCompletion and
 * skipAction.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    /// <summary>
    /// 设置pivot
    /// </summary>
    public class CRTPivotTo : CAction
    {
        private RectTransform mRectTransform;

        private Vector2 mStartPivot = new Vector2(0, 0);
        private Vector2 mEndPivot = new Vector2(0, 0);
		private Vector2 mPivotDiff = new Vector2(0, 0);
		/// <summary>
		/// Reused buffer written to the pivot on each update.
		/// </summary>
		private Vector2 mCurPivot = new Vector2(0, 0);

		public CRTPivotTo() { }

        public static CRTPivotTo ChangePivotTo(RectTransform pTransform, Vector2 pPivot, float pDuration)
        {
            CRTPivotTo lAction = new CRTPivotTo();
            lAction.actionWith(pTransform, pPivot, pDuration);

            return lAction;
        }

        protected void actionWith(RectTransform pTransform, Vector2 pPivot, float pDuration)
        {
            mRectTransform = pTransform;
            mEndPivot = new Vector2(pPivot.x, pPivot.y);

            _Duration = pDuration;
        }

        public override void runAction()
        {
            // The start pivot is captured at run time; the factory only records the target.
            mStartPivot = new Vector2(mRectTransform.pivot.x, mRectTransform.pivot.y);
            mPivotDiff.Set(mEndPivot.x - mStartPivot.x, mEndPivot.y - mStartPivot.y);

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
			// Example: start (0,0), target (1,1) and fraction 0.5 give pivot (0.5,0.5). Setting
			// pivot this way keeps the anchored position, so the drawn rectangle shifts around it.
			mCurPivot.x = mStartPivot.x + mPivotDiff.x * pfCompletion;
			mCurPivot.y = mStartPivot.y + mPivotDiff.y * pfCompletion;

			mRectTransform.pivot = mCurPivot;
        }

        public override void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }
    }
}
