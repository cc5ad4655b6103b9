/*
 * Exercises the GUI animator, the action library and MoveAroundUI on objects each test builds
 * itself after Host.Reset. Frames advance with Host.Run before positions, colors and
 * Host.ErrorCount are checked. The animator test starts a second AnimateToState from inside the
 * first one's completion callback. The action test checks its first sequence with no frame run at
 * all, so zero-duration actions must apply their targets while the sequence is being started.
 */
using TorlaDex.CAction;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// Builds a quarter-second pose at (x, 0, 0); only the type and x vary between poses here.
        /// </summary>
        static GUIAnimationState Pose(eAnimatedStateType type, float x)
        {
            return new GUIAnimationState { _AnimatedStateType = type, _Position = new Vector3(x, 0f, 0f), _AnimationTime = 0.25f };
        }

        [Fact]
        public void AnAnimatorRunsTheAnimationItsCompletionStartsAndRemovesEveryPoseOfAType()
        {
            Host.Reset();
            GameObject item = new GameObject("Item", typeof(RectTransform));
            item.AddComponent<GUIItem>();
            GUIAnimator animator = item.AddComponent<GUIAnimator>();
            // Two poses share PTPostExit, at -100 and -50, so the item's final x tells which of
            // them the PTPostExit animation ends on.
            animator._GUIAnimationState = new[] { Pose(eAnimatedStateType.PTPostEnter, 100f), Pose(eAnimatedStateType.PTPostExit, -100f), Pose(eAnimatedStateType.PTPostExit, -50f) };

            // The PTPostEnter completion starts PTPostExit, so both must finish within the one
            // second run next.
            animator.AnimateToState(eAnimatedStateType.PTPostEnter, () => animator.AnimateToState(eAnimatedStateType.PTPostExit, null, false), false);
            Host.Run(1f);
            Assert.Equal(-50f, ((RectTransform)item.transform).anchoredPosition3D.x);
            Assert.Equal(0, Host.ErrorCount);

            // Removal by type drops both PTPostExit poses, leaving only the PTPostEnter one, and a
            // lookup of the removed type then returns null.
            animator.RemoveAnimationState(eAnimatedStateType.PTPostExit);
            Assert.Single(animator._GUIAnimationState);
            Assert.Null(animator.GetAnimationStateWithType(eAnimatedStateType.PTPostExit));
        }

        [Fact]
        public void ZeroDurationActionsInASequenceLandOnTheirTargetsAndASkipCompletesOnce()
        {
            Host.Reset();
            RectTransform a = new GameObject("A", typeof(RectTransform)).GetComponent<RectTransform>();
            Image image = new GameObject("I").AddComponent<Image>();
            Color red = new Color(1f, 0f, 0f, 1f);
            // All four actions last 0 s and the asserts follow with no frame run, so each lands on
            // its target as the sequence starts.
            CActionSet.CreateAndRunWithMainAction(CSequence.SequenceWithActions(
                CRTAnchorTo.ChangeAnchorTo(a, Vector2.zero, Vector2.one, 0f),
                CRTChangeSizeTo.ChangeSizeTo(a, new Vector2(200f, 50f), 0f),
                CRTPivotTo.ChangePivotTo(a, Vector2.zero, 0f),
                CImageColorTo.ChangeColorTo(image, red, 0f)), null, eActionUpdateMode.Update_FPSIndependant);
            Assert.Equal(Vector2.zero, a.anchorMin);
            Assert.Equal(Vector2.one, a.anchorMax);
            Assert.Equal(new Vector2(200f, 50f), a.sizeDelta);
            Assert.Equal(Vector2.zero, a.pivot);
            Assert.Equal(red, image.color);

            // A 1 s delay, an instant move and a 1 s scale; skipping right after runAction must
            // still carry the last action to its end value of 2.
            CSequence sequence = CSequence.SequenceWithActions(CDelayTime.Delay(1f), CRTMoveTo.MoveTo(a, new Vector3(100f, 0f, 0f), 0f), CRTScaleTo.ScaleTo(a, new Vector3(2f, 2f, 2f), 1f));
            int completions = 0;
            // Counting the sequence's own callback shows the skip completes it exactly once, not
            // once per child.
            sequence.InternalCallBack = pAction => completions++;
            sequence.runAction();
            sequence.skipAction();
            Assert.Equal(new Vector3(2f, 2f, 2f), a.localScale);
            Assert.Equal(1, completions);
        }

        [Fact]
        public void MoveAroundUIGoesThroughItsPointsAtTheCurvesRateAndStopsOnTheLast()
        {
            Host.Reset();
            GameObject parent = new GameObject("Parent");
            // A parent at world x=1000 makes world and local positions differ, so the local x
            // checked below would show a move made in the wrong space.
            parent.transform.position = new Vector3(1000f, 0f, 0f);
            GameObject p0 = new GameObject("P0"), p1 = new GameObject("P1");
            p1.transform.localPosition = new Vector3(100f, 0f, 0f);
            GameObject mover = new GameObject("Mover");
            mover.transform.SetParent(parent.transform, false);
            MoveAroundUI move = mover.AddComponent<MoveAroundUI>();
            move._TargetPoints = new[] { p0, p1 };
            // Speed rises linearly from 0 to 6000 over the curve's first second; by 0.3 s the
            // mover sits at P1's local x of 100, and 0.5 s more leaves it there.
            move._SpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 6000f);

            Host.Run(0.3f);
            Assert.Equal(100f, mover.transform.localPosition.x);
            Host.Run(0.5f);
            Assert.Equal(100f, mover.transform.localPosition.x);
            Assert.Equal(0, Host.ErrorCount);
        }
    }
}
