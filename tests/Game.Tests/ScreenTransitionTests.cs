/*
 * Checks timed UI behaviour in two ways: by driving a game session with text commands and reading
 * screen panel positions, and by running an action tree on a host clock. PanelX and Session.IsOpen
 * both search the game's open screens by exact name, so each assertion depends on which screens
 * exist at that moment.
 */
using System.Collections.Generic;
using TorlaDex.CAction;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScreenTransitionTests
    {
        /// <summary>
        /// Returns NaN when the screen is not open, which makes every &lt; or &gt; comparison
        /// false, so a missing screen fails the range checks instead of throwing.
        /// </summary>
        static float PanelX(string screen)
        {
            foreach (GUIItemsManager s in Example.Game.OpenScreens())
            {
                if (s.name == screen) return ((RectTransform)s.transform.Find("Panel")).anchoredPosition3D.x;
            }
            return float.NaN;
        }

        [Fact]
        public void AScreenEntersExitsAndOnlyThenTheNextScreenLoads()
        {
            Session s = new Session().Do("wait 1");
            Assert.Equal(0f, PanelX("MainMenu"));

            // At 0.1 s after the tap, the menu panel is partway off to the left and the settings
            // screen must not have loaded yet.
            s.Do("tap SettingsBut", "wait 0.1");
            Assert.True(PanelX("MainMenu") < 0f && PanelX("MainMenu") > -1080f);
            Assert.False(Session.IsOpen("SettingsScreen"));

            s.Do("wait 0.2");
            Assert.False(Session.IsOpen("MainMenu"));
            Assert.True(Session.IsOpen("SettingsScreen"));
            Assert.True(PanelX("SettingsScreen") > 0f);

            s.Do("wait 0.3");
            Assert.Equal(0f, PanelX("SettingsScreen"));
        }

        [Fact]
        public void ASequenceEndsAfterItsLongestSpawnedActionAndCallsBackOnce()
        {
            Host.Reset();
            RectTransform a = new GameObject("A", typeof(RectTransform)).GetComponent<RectTransform>();
            RectTransform b = new GameObject("B", typeof(RectTransform)).GetComponent<RectTransform>();
            CAction spawn = CSpawnAction.SpawnWithActions(new List<CAction>
            {
                CRTMoveTo.MoveTo(a, new Vector3(100f, 0f, 0f), 1f),
                CRTScaleTo.ScaleTo(b, new Vector3(2f, 2f, 2f), 0.5f),
            });
            int calls = 0;
            CActionSet.CreateAndRunWithMainAction(CSequence.SequenceWithActions(CDelayTime.Delay(0.5f), spawn), () => calls++, eActionUpdateMode.Update_FPSIndependant);

            // At 1 s the 0.5 s delay is over and the spawn has run for 0.5 s: the 0.5 s scale is
            // done, while the 1 s move is near half of its 100.
            Host.Run(1f);
            Assert.Equal(new Vector3(2f, 2f, 2f), b.localScale);
            Assert.InRange(a.anchoredPosition3D.x, 40f, 60f);
            Assert.Equal(0, calls);

            // At 1.6 s the spawn is 1.1 s in, past its longest action, so the sequence ends and
            // the callback fires exactly once.
            Host.Run(0.6f);
            Assert.Equal(100f, a.anchoredPosition3D.x);
            Assert.Equal(1, calls);
        }
    }
}
