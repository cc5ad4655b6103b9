using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.MatchTests;

namespace Game.Tests
{
    public class AIOpponentTests
    {
        static GameManager Game { get { return GameManager._instance; } }

        // Holds the video ad's answer until the test gives it, as an ad that plays for a while.
        class HeldVideoAds : ExternalInterfaceHandler
        {
            public ReceivedCallBack Held;

            public override void SendRequest(eEXTERNAL_REQ_TYPE pReqType, string pData, ReceivedCallBack pCallBack)
            {
                if (pReqType == eEXTERNAL_REQ_TYPE.Show_Video_Ads)
                    Held = pCallBack;
                else
                    base.SendRequest(pReqType, pData, pCallBack);
            }
        }

        // The touch plane that a swipe is read on takes a layer of its mask, here one of two.
        [Fact]
        public void ASwipeTakesWhenTheTouchPlanesMaskHoldsTwoLayers()
        {
            Session s = new Session().Do("wait 1");
            Game._InputControllerRef._ControlPlaneLayer = (1 << 8) | (1 << 9);
            s.Do("tap QuickPlayBut", "wait 0.5", "tap ContinueBut", "wait 7", "swipe 540 220 540 1020");
            Assert.NotEqual(geInputState.Idle, Game._InputControllerRef.InputState);
        }

        // The first match of a ladder is opened by the player or by the AI, at random.
        [Fact]
        public void EitherSideMayOpenTheFirstMatch()
        {
            Session s = new Session().Do("wait 1");
            HashSet<int> openers = new HashSet<int>();
            for (int seed = 0; seed < 8; seed++)
            {
                UnityEngine.Random.seed = seed;
                s.Do("tap PlayWinCashBut", "wait 1", "tap 1");
                Until(s, () => Session.IsOpen("AIModeGamePlayScreen"));
                s.Do("wait 1.5");
                openers.Add(Game._PlayersDataRef.GetCurrentPlayerID);
                s.Do("tap PauseButton", "wait 0.5", "tap YesBut", "wait 1", "tap BackBut", "wait 1");
            }
            Assert.Equal(new[] { 0, 1 }, openers.OrderBy(i => i));
        }

        // A player of level 5 meets a 1-on-1 opponent of his level, or one or two levels off.
        [Fact]
        public void OneOnOneOpponentIsWithinTwoLevelsOfThePlayer()
        {
            Session s = new Session().Do("wait 1");
            Session.Profile.LevelNo = 5;
            s.Do("tap Play1On1But", "wait 1", "tap 2", "wait 0.5");
            AIController ai = Game._AIControllerRef;
            HashSet<int> levels = new HashSet<int> { ai.GetAILevelNo };
            for (int seed = 0; seed < 16; seed++)
            {
                UnityEngine.Random.seed = seed;
                ai.SetMatchedAIID();
                levels.Add(ai.GetAILevelNo);
            }
            Assert.All(levels, l => Assert.InRange(l, 3, 7));
            Assert.True(levels.Count > 2);
        }

        // Samples/30 (a miss, then a hit in Cup0) are written with '.' decimals; a phone set to a
        // comma locale replays them the same (the session starts on the invariant culture).
        [Fact]
        public void RecordedThrowsReplayUnderACommaDecimalLocale()
        {
            Session s = new Session();
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                s.Do("wait 1", "tap Play1On1But", "wait 1", "tap 2");
                Until(s, () => Session.IsOpen("AIModeGamePlayScreen"), 30f);
                ThrowUntil(s, false, () => Side(1)._NoOfThrows + Side(1)._NoOfSuccessThrows >= 2);
                s.Do("wait 1");

                Assert.Equal(1, Side(1)._NoOfSuccessThrows);
                Assert.Null(Host.GameObjects.Last(g => g.name == "OpponentPattern").transform.Find("Cup0"));
                Assert.Equal(0, Host.ErrorCount);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // The AI of level 15 never misses. Its last cup, hit off the table, ends its rack with no
        // bounce popup; the player, out of rebuttals, watches an ad longer than the 3 s offer, and
        // the offer waits for it: the ad's success starts the rebuttal.
        [Fact]
        public void LastCupOffTheTableAndARebuttalWonByALongAd()
        {
            Session s = new Session().Do("wait 1");
            Session.Profile.MaxUnlockedAI = 14;
            Session.Profile.RebuttalCount = 0;
            s.Do("tap PlayWinCashBut", "wait 1", "tap 15");
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"));
            ThrowUntil(s, false, () => Game._PatternGenerator.GetTotalCups(1) == 1 && Game._PlayersDataRef.GetCurrentPlayerID == 1);
            Until(s, () => Host.FindAll<PongBallHandler>().Length > 0, 5f);
            s.Do("bounce");

            bool bouncePopup = false;
            Until(s, () => (bouncePopup |= Session.IsOpen("BouncyHitPopup")) || Session.IsOpen("RebuttalSelectionScreen"), 10f);
            s.Do("wait 1");
            Assert.False(bouncePopup || Session.IsOpen("BouncyHitPopup"));

            HeldVideoAds ads = new GameObject("HeldVideoAds").AddComponent<HeldVideoAds>();
            ExternalInterfaceHandler.Instance = ads;
            s.Do("tap WatchVideoBut", "wait 5");
            Assert.NotNull(ads.Held);
            Assert.True(Session.IsOpen("RebuttalSelectionScreen"));
            Assert.NotEqual(eGameState.eGameOver, Game._GameState);

            ads.Held(eEXTERNAL_REQ_TYPE.Show_Video_Ads, "6", "true");
            s.Do("wait 0.5");
            Assert.Equal(eGameRunningType.Rebuttal, Game._GameRunningType);
            Assert.Equal(0, Session.Profile.RebuttalCount);
        }
    }
}
