/*
 * Runs child actions together. runAction starts them all, Update passes the frame's time to those
 * still running, and the spawn completes when the last of them has; its duration is the longest
 * child's. Pause, resume and ease go to every child, skip to those still running.
 */
using System.Collections.Generic;

namespace TorlaDex.CAction
{
    public class CSpawnAction : CAction
    {
        private List<CAction> mActions = new List<CAction>();
        /// <summary>
        /// Children not yet complete; each completion removes its child.
        /// </summary>
        private List<CAction> mRunningActions = new List<CAction>();

        public CSpawnAction() { }

        public static CSpawnAction SpawnWithActions(List<CAction> pActionList)
        {
            CSpawnAction lAction = new CSpawnAction();
            lAction.actionWithActions(pActionList);

            return lAction;
        }

        protected void actionWithActions(List<CAction> pActionList)
        {
            mActions = pActionList;
            for (int i = 0; i < mActions.Count; i++)
            {
                mActions[i].InternalCallBack = OnInternalCallBack;
                if (mActions[i]._Duration > _Duration)
                {
                    _Duration = mActions[i]._Duration;
                }
            }
        }

        public override void runAction()
        {
            meState = ActionState.ActionRun;
            mfCompletion = 0.0f;
            mRunningActions.Clear();
            mRunningActions.AddRange(mActions);

            // With no children the spawn completes at once; a child of zero duration completes
            // inside its own runAction.
            if (mActions.Count == 0)
            {
                OnActionComplete();
                return;
            }
            for (int i = 0; i < mActions.Count; i++)
            {
                mActions[i].runAction();
            }
        }

        public override void pauseAction()
        {
            base.pauseAction();
            foreach (CAction action in mActions)
            {
                action.pauseAction();
            }
        }

        public override void resumeAction()
        {
            base.resumeAction();
            foreach (CAction action in mActions)
            {
                action.resumeAction();
            }
        }

        public override void skipAction()
        {
            // Backwards, since each completion removes its child from the list.
            for (int i = mRunningActions.Count - 1; i >= 0; i--)
            {
                mRunningActions[i].skipAction();
            }
        }

        public override void Update(float dt)
        {
            if (meState != ActionState.ActionRun)
            {
                return;
            }
            for (int i = mRunningActions.Count - 1; i >= 0; i--)
            {
                mRunningActions[i].Update(dt);
            }
        }

        protected override void OnInternalCallBack(CAction pAction)
        {
            mRunningActions.Remove(pAction);
            if (mRunningActions.Count == 0)
            {
                OnActionComplete();
            }
        }

        public override bool setEase(CEaseAction pEase)
        {
            mEase = pEase;
            foreach (var action in mActions)
            {
                action.setEase(mEase);
            }
            return true;
        }
    }
}
