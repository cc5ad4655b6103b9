/*
 * Base of the eased actions. It wraps one inner action and hands itself to it through setEase, so
 * the inner action's progress goes through easeCompletion; it runs, pauses, resumes, skips and
 * updates the inner action, lasts as long as it and completes when it does.
 */
namespace TorlaDex.CAction
{
    public abstract class CEaseAction : CAction
    {
        protected CAction mInnerAction;

        protected void actionWithAction(CAction pAction)
        {
            mInnerAction = pAction;
            mInnerAction.InternalCallBack = OnInternalCallBack;
            mInnerAction.setEase(this);

            _Duration = pAction._Duration;
        }

        /// <summary>
        /// Maps the linear fraction of time to the fraction of the change.
        /// </summary>
        public abstract float easeCompletion(float pfCompletion);

        public override void runAction()
        {
            // Set before the inner action runs, since one of zero duration completes at once.
            meState = ActionState.ActionRun;
            mInnerAction.runAction();
        }

        public override void pauseAction()
        {
            base.pauseAction();
            mInnerAction.pauseAction();
        }

        public override void resumeAction()
        {
            base.resumeAction();
            mInnerAction.resumeAction();
        }

        public override void skipAction()
        {
            mInnerAction.skipAction();
        }

        public override void Update(float dt)
        {
            if (meState == ActionState.ActionRun)
            {
                mInnerAction.Update(dt);
            }
        }

        protected override void OnInternalCallBack(CAction pAction)
        {
            OnActionComplete();
        }
    }
}
