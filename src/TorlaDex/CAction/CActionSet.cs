/*
 * Runs one main action and calls back once it completes. CreateAndRunWithMainAction starts the
 * action and hands the set to the CActionSetUpdater, which advances it every frame; the callback
 * comes from that frame update, never from inside CreateAndRunWithMainAction, so an action of zero
 * duration is reported on the next frame. Stop drops the set without a callback.
 */
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CActionSet
    {
        private static CActionSetUpdater sUpdater;

        private CActionSetUpdater mUpdater;
        private CAction mMainAction;
        private System.Action mCallBack;
        private bool mbRunning;
        private bool mbComplete;

        public static CActionSet CreateAndRunWithMainAction(CAction pMainAction, System.Action pCallBack, eActionUpdateMode pUpdateMode)
        {
            // Made on first use, and again after a scene load has destroyed it with its sets.
            if (sUpdater == null)
            {
                GameObject lObject = new GameObject();
                lObject.name = "CActionSetUpdater";
                sUpdater = lObject.AddComponent<CActionSetUpdater>();
            }

            CActionSet lSet = new CActionSet();
            lSet.mUpdater = sUpdater;
            lSet.mMainAction = pMainAction;
            lSet.mCallBack = pCallBack;
            lSet.mbRunning = true;
            pMainAction.InternalCallBack = lSet.OnMainActionComplete;
            sUpdater.AddActionSet(lSet);
            pMainAction.runAction();

            return lSet;
        }

        public void Stop()
        {
            mbRunning = false;
            mUpdater.RemoveActionSet(this);
        }

        /// <summary>
        /// Called by the updater once a frame with the frame's time.
        /// </summary>
        public void Update(float pfDeltaTime)
        {
            // A callback earlier in this frame may have stopped this set.
            if (!mbRunning)
            {
                return;
            }
            if (!mbComplete)
            {
                mMainAction.Update(pfDeltaTime);
            }
            if (mbComplete)
            {
                Stop();
                if (mCallBack != null)
                {
                    mCallBack();
                }
            }
        }

        private void OnMainActionComplete(CAction pAction)
        {
            mbComplete = true;
        }
    }
}
