/*
 * Runs child actions one after another. Building the sequence sums the children's durations and
 * hooks each child's completion callback. runAction starts the first child, Update passes time
 * only to the current child, and each completion moves the index on and starts the next child
 * until the last one ends the sequence. Pause, resume and ease go to every child, while skip
 * covers only the current and later children.
 */
using System.Collections.Generic;

namespace TorlaDex.CAction
{
    public class CSequence : CAction
    {
        private int miActionIndex;
        private int miActionCount;
        /// <summary>
        /// This starts empty, so the length checks and loops work before any children are set.
        /// </summary>
        private CAction[] marrActions = new CAction[0];

        public CSequence()
        {
        }

        public static CSequence SequenceWithActions(List<CAction> pActionList)
        {
            CAction[] actions = new CAction[pActionList.Count];
            int i = 0;
            foreach (var a in pActionList)
            {
                actions[i++] = a;
            }
            return SequenceWithActions(actions);
        }

        public static CSequence SequenceWithActions(params CAction[] actions)
        {
            CSequence ret = new CSequence();

            ret.actionWithActions(actions);

            return ret;
        }

        protected void actionWithActions(params CAction[] actions)
        {
            marrActions = actions;
            miActionCount = marrActions.Length;
            for (int i = 0; i < miActionCount; i++)
            {
                marrActions[i].InternalCallBack = OnInternalCallBack;
                // This adds to whatever _Duration already holds, so children of 1 and 2 seconds
                // give 3.
                _Duration += marrActions[i]._Duration;
            }
        }

        public override void runAction()
        {
            // An empty list completes at once; children of zero duration each complete as they
            // run, the last one ending the sequence.
            if (marrActions.Length == 0)
            {
                OnActionComplete();
            }
            else
            {
                miActionIndex = 0;
                mfCompletion = 0;
                meState = ActionState.ActionRun;
                marrActions[miActionIndex].runAction();
            }
        }

        public override void pauseAction()
        {
            meState = ActionState.ActionPause;
            foreach (CAction action in marrActions)
            {
                action.pauseAction();
            }
        }

        public override void resumeAction()
        {
            meState = ActionState.ActionRun;
            foreach (CAction action in marrActions)
            {
                action.resumeAction();
            }
        }

        public override void skipAction()
        {
            // Each completion moves the index on and may run and complete the next children of
            // zero duration, so the loop goes on from the index and skips none of them twice.
            for (int i = miActionIndex; i < miActionCount; i = System.Math.Max(i + 1, miActionIndex))
            {
                marrActions[i].skipAction();
            }
        }

        protected override void OnInternalCallBack(CAction action)
        {
            // This runs when the current child finishes; with three children, the third completion
            // makes the index 3 and ends the sequence.
            miActionIndex++;
            if (miActionIndex >= miActionCount)// 所有事件都触发完毕
            {
                OnActionComplete();
            }
            else
            {
                marrActions[miActionIndex].runAction();// 进入下一个动作
            }
        }

        public override bool setEase(CEaseAction pEase)
        {
            mEase = pEase;
            foreach (var action in marrActions)
            {
                action.setEase(mEase);
            }
            return true;
        }

        public override void Update(float dt)
        {
            // Only the current child receives time, and the index bounds stop updates after the
            // last child has completed.
            if (meState == ActionState.ActionRun && miActionIndex < miActionCount && miActionIndex >= 0)
            {
                marrActions[miActionIndex].Update(dt);
            }
        }

        public override CAction reverseAction()
        {
            CAction[] actions = new CAction[marrActions.Length];
            // Slot i takes the reversed child from position count-1-i, so [A,B,C] becomes
            // [C',B',A'].
            for (int i = 0; i < miActionCount; i++)
            {
                actions[i] = marrActions[miActionCount - i - 1].reverseAction();
            }
            return SequenceWithActions(actions);
        }
    }
}
