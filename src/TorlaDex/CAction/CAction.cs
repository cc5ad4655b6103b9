/*
 * Base of the action library. An action lasts _Duration seconds and is advanced by Update with
 * the frame's time: mfCompletion climbs from 0 to 1 at mfRate (1 / _Duration) and goes, through
 * the ease when one is set, to setCompletion, which subclasses turn into a property value. At 1
 * the action lands on its end value and OnActionComplete stops it and reports to InternalCallBack
 * (the sequence, spawn, ease or action set that owns it).
 */
namespace TorlaDex.CAction
{
    public abstract class CAction
    {
        /// <summary>
        /// ActionStop comes first, so an action is stopped until it runs and again once complete.
        /// </summary>
        public enum ActionState
        {
            ActionStop,
            ActionRun,
            ActionPause
        }

        public float _Duration;

        /// <summary>
        /// Called once the action completes; the owner assigns it.
        /// </summary>
        public System.Action<CAction> InternalCallBack;

        protected float mfRate;
        protected float mfCompletion;
        protected ActionState meState;
        protected CEaseAction mEase;

        public virtual void runAction()
        {
            if (_Duration <= 0.0f)
            {
                skipAction();

                return;
            }

            meState = ActionState.ActionRun;

            mfCompletion = 0.0f;
            mfRate = 1.0f / _Duration;
        }

        public virtual void pauseAction()
        {
            if (meState == ActionState.ActionRun)
            {
                meState = ActionState.ActionPause;
            }
        }

        public virtual void resumeAction()
        {
            if (meState == ActionState.ActionPause)
            {
                meState = ActionState.ActionRun;
            }
        }

        public virtual void skipAction()
        {
            setCompletion(1.0f);
            OnActionComplete();
        }

        public virtual void Update(float dt)
        {
            if (meState != ActionState.ActionRun)
            {
                return;
            }

            mfCompletion += dt * mfRate;
            if (mfCompletion >= 1.0f)
            {
                // The last step lands exactly on the end value, whatever the ease gives at 1.
                mfCompletion = 1.0f;
                setCompletion(1.0f);
                OnActionComplete();
            }
            else if (mEase != null)
            {
                setCompletion(mEase.easeCompletion(mfCompletion));
            }
            else
            {
                setCompletion(mfCompletion);
            }
        }

        /// <summary>
        /// Applies a fraction of the change; a plain wait has nothing to apply.
        /// </summary>
        public virtual void setCompletion(float pfCompletion)
        {
        }

        public virtual bool setEase(CEaseAction pEase)
        {
            mEase = pEase;
            return true;
        }

        /// <summary>
        /// Actions that cannot be reversed return null.
        /// </summary>
        public virtual CAction reverseAction()
        {
            return null;
        }

        /// <summary>
        /// Receives a child's completion in the actions that own children.
        /// </summary>
        protected virtual void OnInternalCallBack(CAction pAction)
        {
        }

        protected void OnActionComplete()
        {
            meState = ActionState.ActionStop;
            if (InternalCallBack != null)
            {
                InternalCallBack(this);
            }
        }
    }
}
