/*
 * The engine's hook for the action library: CActionSet puts this on a GameObject of its own and
 * hands it the sets it starts. Its LateUpdate advances the running sets once a frame by the real time
 * since the last frame (Time.realtimeSinceStartup), so screens still animate while Time.timeScale
 * is 0 (the pause screens set it) or 0.8; a screen that finishes its exit there is gone before the
 * next Updates, which read the screen managers' lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorlaDex.CAction
{
    public class CActionSetUpdater : MonoBehaviour
    {
        private List<CActionSet> mRunningSets = new List<CActionSet>();
        /// <summary>
        /// Copy of the running sets for one frame, since callbacks start and stop sets; sets
        /// started during a frame wait for the next.
        /// </summary>
        private List<CActionSet> mUpdatingSets = new List<CActionSet>();
        private float mfLastTime;

        void Awake()
        {
            mfLastTime = Time.realtimeSinceStartup;
        }

        public void AddActionSet(CActionSet pSet)
        {
            mRunningSets.Add(pSet);
        }

        public void RemoveActionSet(CActionSet pSet)
        {
            mRunningSets.Remove(pSet);
        }

        void LateUpdate()
        {
            float lfTime = Time.realtimeSinceStartup;
            float lfDeltaTime = lfTime - mfLastTime;
            mfLastTime = lfTime;

            mUpdatingSets.Clear();
            mUpdatingSets.AddRange(mRunningSets);
            for (int i = 0; i < mUpdatingSets.Count; i++)
            {
                mUpdatingSets[i].Update(lfDeltaTime);
            }
        }
    }
}
