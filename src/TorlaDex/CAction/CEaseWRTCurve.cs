/*
 * Eases an action with an AnimationCurve: the inner action's fraction of time t becomes
 * curve.Evaluate(t). With AnimationCurve.Linear(0, 0, 1, 1) the action runs unchanged.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CEaseWRTCurve : CEaseAction
    {
        private AnimationCurve mCurve;

        public CEaseWRTCurve() { }

        public static CEaseWRTCurve EaseWith(CAction pAction, AnimationCurve pCurve)
        {
            CEaseWRTCurve lAction = new CEaseWRTCurve();
            lAction.mCurve = pCurve;
            lAction.actionWithAction(pAction);

            return lAction;
        }

        public override float easeCompletion(float pfCompletion)
        {
            return mCurve.Evaluate(pfCompletion);
        }
    }
}
