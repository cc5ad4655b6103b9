/*
 * Plays quick play rounds through scripted Session commands (tap, swipe, hit, bounce, cup, wait,
 * key, call, quit) and checks scores, the cup rack, the beer meter, open screens and saved profile
 * values. Round and Throws build the command lists most tests share. The static properties look
 * the game singletons up again on every read, so they always reach the current scene's objects.
 * Most tests also check that Host.ErrorCount is still 0.
 */
using System.Collections.Generic;
using System.Linq;
using ir.alsavia.lib.Unity.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ArcadeTests
    {
        // An upward swipe from the ball in the hand (screen pixels from the bottom left).
        const string Swipe = "swipe 540 220 540 1020";

        // A quick play round from the main menu, past the 3-2-1 countdown: the first ball in hand.
        static Session Round(int shuffles = 5)
        {
            // The shuffle count is written into the profile after launch's first second and before
            // the round is entered, so the round starts with it; passing 0 lets the re-rack test
            // reach the out-of-shuffles popup.
            Session s = new Session().Do("wait 1");
            Session.Profile.ShuffleCount = shuffles;
            return s.Do("tap QuickPlayBut", "wait 0.5", "tap ContinueBut", "wait 7");
        }

        // "0 1 x": throws that land in Cup0, in Cup1, then miss; each waits for the next ball.
        static string[] Throws(string shots)
        {
            List<string> commands = new List<string>();
            // Shots are split on single spaces: a digit names the cup hit, "x" is a swipe with no
            // hit. "4 x 7" gives swipe, hit Cup4, wait 2.5, swipe, wait 2.5, swipe, hit Cup7, wait
            // 2.5.
            foreach (string shot in shots.Split(' '))
            {
                commands.Add(Swipe);
                if (shot != "x") commands.Add("hit Cup" + shot);
                commands.Add("wait 2.5");
            }
            return commands.ToArray();
        }

        /// <summary>
        /// Each getter reads through GameManager._instance or QuickPlayUIManager._intance at every
        /// call, so after a restart or a new Session it returns the current objects, never ones
        /// captured earlier.
        /// </summary>
        static PlayersController Players { get { return GameManager._instance._PlayersDataRef; } }
        static QuickPlayUIManager QuickPlay { get { return QuickPlayUIManager._intance; } }
        /// <summary>
        /// Only the first player pattern is read; its cup count and cup positions are what the rack
        /// asserts check.
        /// </summary>
        static PatternRearrangeController Rack { get { return GameManager._instance._PatternGenerator._PlayerPatterns[0]; } }

        static string Text(string screen, string name)
        {
            // First throws if the screen is not open or has no Text of that name, so a missing
            // label fails the test instead of yielding a default.
            GUIItemsManager open = Example.Game.OpenScreens().First(x => x.name == screen);
            return open.GetComponentsInChildren<Text>().First(t => t.name == name).text;
        }

        /// <summary>
        /// Without skip, three practice hits keep the tutorial open and a fourth ends it; with
        /// skip, the skip button ends it with no throw. Either way the arcade round opens with 10
        /// cups and the tutorial flag cleared.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TutorialPracticeCupsThenTheArcadeRoundStarts(bool skip)
        {
            Session s = new Session().Do("wait 1", "tap TutorialBut", "tap QuickPlayBut", "wait 3");
            Assert.True(Session.IsOpen("TutorialGameplay"));

            for (int i = 0; i < 3 && !skip; i++)
            {
                s.Do(Swipe, "hit Cup(Clone)", "wait 2.5");
            }
            Assert.True(Session.IsOpen("TutorialGameplay"));
            // Each conditional picks the command for its case: a fourth swipe and hit, or the skip
            // button followed by a shorter wait.
            s.Do(skip ? "tap SkipButton" : Swipe, skip ? "wait 0.5" : "hit Cup(Clone)", "wait 2.5");

            Assert.True(Session.IsOpen("QuickPlayGameplay"));
            Assert.False(PlayerProfilerHandler.Instance.PlayerTutorialStatus);
            Assert.Equal(10, Rack.GetCurrentCupsCount);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void QuickPlayRoundScoresHitsFillsTheMeterOnMissesAndEndsAtTimeUp()
        {
            Session s = new Session().Do("wait 1", "tap QuickPlayBut", "wait 0.5");
            Assert.True(Session.IsOpen("PrePlayPopup"));
            s.Do("tap ContinueBut", "wait 0.5");
            Assert.True(Session.IsOpen("Loading"));
            // This swipe comes before gameplay opens, and the throw count is still 0 afterwards,
            // so it is not counted as a throw.
            s.Do("wait 2", Swipe);
            Assert.True(Session.IsOpen("QuickPlayGameplay"));
            Assert.Equal(0, Players.TotalNoOfThrows);

            // Two hits at 10 give 20 and leave 8 of 10 cups; the first hit finds the meter empty,
            // the miss adds 0.1, and the last hit drains it back to 0.
            s.Do("wait 4.5").Do(Throws("4 x 7"));
            Assert.Equal(20, Players.GetTotalScore);
            Assert.Equal(8, Rack.GetCurrentCupsCount);
            Assert.Equal(0f, Players.BeerCurrentLevel, 3);
            // The wait runs the clock out; CloseButton dismisses what time up opens so the game
            // over follows.
            s.Do("wait 35", "tap CloseButton", "wait 1");

            Assert.True(Session.IsOpen("QuickPlayGameOver"));
            Assert.Equal("TIME UP", Text("QuickPlayGameOver", "_TitleText"));
            Assert.Equal("20", Text("QuickPlayGameOver", "_Score"));
            // 2 hits in 3 throws is 66.7, shown as 66, so the value is truncated, not rounded.
            Assert.Equal("ACCURACY : 66 %", Text("QuickPlayGameOver", "_Accuracy"));
            Assert.Equal(20, Session.Profile.ArcadeBestScore);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void PauseStopsTheClockResumeRunsItRestartDealsANewRoundHomeLeaves()
        {
            // One hit, then pause; with timeScale 0 the clock text read now must be unchanged
            // after 3 s.
            Session s = Round().Do(Throws("0")).Do("tap PauseBut", "wait 0.5");
            Assert.True(Session.IsOpen("ArcadePauseScreen"));
            Assert.Equal(0f, Time.timeScale);
            string time = Text("QuickPlayGameplay", "_TimeText");
            s.Do("wait 3");
            Assert.Equal(time, Text("QuickPlayGameplay", "_TimeText"));

            s.Do("tap ResumeBut", "wait 2.5");
            Assert.False(Session.IsOpen("ArcadePauseScreen"));
            // Resume sets timeScale to 0.8 rather than 1, and the clock text moves again.
            Assert.Equal(0.8f, Time.timeScale);
            Assert.NotEqual(time, Text("QuickPlayGameplay", "_TimeText"));

            // Restart clears the score and puts the clock back at 30; the next hit scores a plain
            // 10 and takes one cup, leaving 9.
            s.Do("tap PauseBut", "wait 0.5", "tap RestartBut", "wait 1");
            Assert.Equal(0, Players.GetTotalScore);
            Assert.Equal("30", Text("QuickPlayGameplay", "_TimeText"));
            s.Do("wait 5").Do(Throws("2"));
            Assert.Equal(10, Players.GetTotalScore);
            Assert.Equal(9, Rack.GetCurrentCupsCount);

            // Home closes gameplay, opens the pre-play popup and sets the game mode back to None.
            s.Do("tap PauseBut", "wait 0.5", "tap HomeBut", "wait 1");
            Assert.True(Session.IsOpen("PrePlayPopup"));
            Assert.False(Session.IsOpen("QuickPlayGameplay"));
            Assert.Equal(eGameMode.None, GameManager._instance._GameMode);
            Assert.Equal(0, Host.ErrorCount);
        }

        // Home from the game over goes by the pre-play popup, whose back button asks to leave: the
        // back key says no; yes saves the profile and loads the menu scene again.
        [Fact]
        public void HomeAfterARoundAsksBeforeLeavingAndKeepsTheBestScore()
        {
            Session s = Round().Do(Throws("0")).Do("wait 35", "tap CloseButton", "wait 1");
            GUIItemsManager over = Example.Game.OpenScreens().First(x => x.name == "QuickPlayGameOver");
            Assert.Single(over.GetComponentsInChildren<GUIItem>(), b => b.name == "RestartBut");
            // HomeBut leads to the pre-play popup, whose BackBut brings up the are-you-sure panel.
            s.Do("tap HomeBut", "wait 1", "tap BackBut");
            GameObject panel = GameMangerHandle.Instance.AreYouSureScreen;
            Assert.True(panel.activeSelf);

            // Escape answers no: the panel hides and the popup stays open.
            s.Do("key Escape", "wait 0.5");
            Assert.False(panel.activeSelf);
            Assert.True(Session.IsOpen("PrePlayPopup"));

            // Yes is given by calling YesClicked on AreYouSureScreen; the main menu reopens and
            // the single 10-point hit stays the best score.
            s.Do("tap BackBut", "call AreYouSureScreen YesClicked", "wait 2");
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(10, Session.Profile.ArcadeBestScore);
            Assert.Equal(0, Host.ErrorCount);
        }

        // In the tournament scene the round's end offers only its own retry button, which goes back
        // to the pre-play popup.
        [Fact]
        public void TournamentRoundEndsWithOnlyItsRetryButton()
        {
            // Calling TournamentClicked on ThisSceneHandle enters the tournament scene; 45 s with
            // no throws covers loading, the countdown and the whole clock.
            Session s = new Session().Do("wait 1", "call ThisSceneHandle TournamentClicked", "wait 1",
                "tap QuickPlayBut", "wait 0.5", "tap ContinueBut", "wait 45");
            Assert.True(Session.IsOpen("QuickPlayGameOver"));

            // Home and Share are tapped first; the session reports each as missing and goes on,
            // and only RestartBut acts.
            s.Do("tap HomeBut", "tap ShareBut", "tap RestartBut", "wait 1");
            Assert.Contains("no button HomeBut", s.Output.ToString());
            Assert.Contains("no button ShareBut", s.Output.ToString());
            Assert.True(Session.IsOpen("PrePlayPopup"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void TimeUpOffersARevivePaidInCoinsNotByTheVideoStandIn()
        {
            // 38 s after entering the round the clock is out and the revive offer opens instead of
            // the game over.
            Session s = Round().Do("wait 38");
            Assert.True(Session.IsOpen("ReviveOutOfTimeScreen"));

            s.Do("tap WatchVideoBut", "wait 0.5");
            // The video request is logged as returning false, so the offer stays open and the
            // clock stays at 0.
            Assert.Contains("Show_Video_Ads \"2\" -> false", s.Output.ToString());
            Assert.True(Session.IsOpen("ReviveOutOfTimeScreen"));
            Assert.Equal("0", Text("QuickPlayGameplay", "_TimeText"));

            s.Do("tap PayCoinsBut", "wait 0.5");
            Assert.False(Session.IsOpen("ReviveOutOfTimeScreen"));
            // Paying takes the new profile's 2500 coins to 2400 and puts 10 s on the clock.
            Assert.Equal(2400, Session.Profile.coins);
            Assert.Equal("10", Text("QuickPlayGameplay", "_TimeText"));

            // The revive is spent: the next time up ends the round.
            s.Do("wait 14");
            // 14 s outlasts those 10 s; no second offer opens, and the game over does.
            Assert.True(Session.IsOpen("QuickPlayGameOver"));
            Assert.Equal("TIME UP", Text("QuickPlayGameOver", "_TitleText"));
            Assert.Equal(0, Host.ErrorCount);
        }

        /// <summary>
        /// With 5 shuffles a re-rack spends one and lays the six cups in the six-cup formation;
        /// with 0 the out-of-shuffles popup opens. Either way the count survives a relaunch.
        /// </summary>
        [Theory]
        [InlineData(5)]
        [InlineData(0)]
        public void ReRackOnceSixCupsAreLeftOrThePopupWithoutShuffles(int shuffles)
        {
            // With all ten cups standing the rearrange button is not offered, and the session
            // reports it missing.
            Session s = Round(shuffles).Do("tap RearrangeBut");
            Assert.Contains("no button RearrangeBut", s.Output.ToString());

            // Four hits leave the six cups at which re-racking becomes possible.
            s.Do(Throws("0 1 2 3")).Do("tap RearrangeBut", "wait 0.5");

            Assert.Equal(shuffles == 0, Session.IsOpen("OutOfResuffleScreen"));
            // Math.Max keeps the no-shuffle case at 0: 5 becomes 4, 0 stays 0.
            Assert.Equal(System.Math.Max(shuffles - 1, 0), Session.Profile.ShuffleCount);
            Assert.Equal("x" + Session.Profile.ShuffleCount, Text("QuickPlayGameplay", "RackingsText"));
            Assert.Equal(6, Rack.GetCurrentCupsCount);
            // Positions are checked only when a re-rack happened: cup i must sit exactly on
            // formation slot i.
            for (int i = 0; i < 6 && shuffles > 0; i++)
            {
                Assert.Equal(Rack._SixCupFormations[i], Rack._Cups[i].transform.localPosition);
            }
            Assert.Equal(0, Host.ErrorCount);

            // The count the next launch starts with.
            s.Do("quit");
            // A new Session on the same prefs file acts as the next launch and reads the saved
            // count back.
            new Session(s.Prefs).Do("wait 1");
            Assert.Equal(System.Math.Max(shuffles - 1, 0), Session.Profile.ShuffleCount);
        }

        [Theory]
        [InlineData("0 1 2", true)]
        [InlineData("0 x x", false)]
        public void PowerUpBottleOnTheThirdThrowAddsTimeOrLowersShakeAndBeer(string shots, bool bonusTime)
        {
            // With beer in the meter the bottle's kind is drawn at random, after the shaking hand's
            // draws: the throws draw from seed 0 whatever the menus drew.
            Session s = Round();
            // With seed 0, three hits yield BonusTime and hit, miss, miss yield Medicine; each
            // case depends on these exact draws.
            Random.seed = 0;
            s.Do(Throws(shots));
            PowerUpsHandler powerUps = GameManager._instance._PowerupsRef;
            // The bottle's renderer must be a child of the cup named here, and the next throw aims
            // at that cup.
            string cup = powerUps._PowerCupName;
            Assert.Equal(bonusTime ? ePowerupType.BonusTime : ePowerupType.Medicine, powerUps._PowerUpType[0]);
            Assert.Contains(Host.FindAll<MeshRenderer>(), r => r.name == "PowerUpBottle(Clone)" && r.transform.parent.name == cup);
            // The clock is read before the bottle cup is hit so a bonus shows as a larger value
            // afterwards.
            int time = int.Parse(Text("QuickPlayGameplay", "_TimeText"));

            s.Do(Swipe, "hit " + cup, "wait 2.5");

            if (bonusTime)
            {
                Assert.True(int.Parse(Text("QuickPlayGameplay", "_TimeText")) > time);
            }
            else
            {
                // The hit takes one step off the meter, the medicine another: 0.2 -> 0.
                Assert.Equal(0f, Players.BeerCurrentLevel, 3);
                // The hand's shake is a tenth of the meter, so it falls to 0 with it.
                Assert.Equal(0f, Players.PlayerHandShakingSpeed, 3);
            }
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void BounceShotLetsThePlayerTakeOneMoreCup()
        {
            // The bounce command before the hit makes it a bounce shot, whose popup lets the
            // player pick a further cup.
            Session s = Round().Do(Swipe, "bounce", "hit Cup0", "wait 0.5");
            Assert.True(Session.IsOpen("BouncyHitPopup"));

            // The cup command picks Cup5: two cups go, 8 remain, 20 points, and one bounce shot
            // and one removed cup are counted.
            s.Do("wait 3.5", "cup Cup5", "wait 2");

            Assert.False(Session.IsOpen("BouncyHitPopup"));
            Assert.Equal(8, Rack.GetCurrentCupsCount);
            Assert.DoesNotContain(Rack._Cups, c => c.name == "Cup5");
            Assert.Equal(20, Players.GetTotalScore);
            Assert.Equal(1, Players.NoOfBounceShots);
            Assert.Equal(1, Players.NoOfCupsRemoved);
            Assert.Equal(0, Host.ErrorCount);
        }

        // Each cup scores 10 x the rack multiplier x the fire multiplier; the third hit in a row
        // starts fire mode (x2, one more for every hit after), a miss ends it; a cleared rack deals
        // ten new cups and raises the rack multiplier; a restart sets it back to x1.
        [Theory]
        [InlineData("0 1 2 x 3", 40, 1, 1)]
        [InlineData("0 1 2 3 4 5 6 7 8 9 0", 560, 2, 10)]
        public void HitsScoreByTheRackAndFireMultipliers(string shots, int score, int rackMultiplier, int fireMultiplier)
        {
            // Four hits totalling 40 means each scored a plain 10, the third included, so fire's
            // x2 takes effect only from the hit after the third.
            Session s = Round().Do(Throws(shots));

            Assert.Equal(score, Players.GetTotalScore);
            Assert.Equal(rackMultiplier, QuickPlay.GetNormalMultiplier);
            Assert.Equal(fireMultiplier > 1, QuickPlay.IsFireModeEnabled);
            Assert.Equal(fireMultiplier, QuickPlay.GetFireModeMultiplier);
            // Only hits take cups, and every tenth hit deals a fresh rack: 4 hits leave 6 cups, 11
            // hits leave 9.
            Assert.Equal(10 - (shots.Split(' ').Count(x => x != "x") % 10), Rack.GetCurrentCupsCount);

            // Restart puts the rack multiplier and its label back to x1.
            s.Do("tap PauseBut", "wait 0.5", "tap RestartBut", "wait 1");
            Assert.Equal(1, QuickPlay.GetNormalMultiplier);
            Assert.Equal("x1", Text("QuickPlayGameplay", "mScoreMultiplierText"));
        }

        // A miss adds a tenth to the beer meter and to the hand's shake, a hit takes a tenth off
        // (not below empty); the tenth miss fills it: the round ends "SLOSHED".
        [Theory]
        [InlineData("x 0", 0f)]
        [InlineData("0 x", 0.1f)]
        public void MissesFillTheBeerMeterAndHitsDrainIt(string shots, float beer)
        {
            // "x 0": the miss adds 0.1 and the hit drains it to 0. "0 x": the hit on an empty
            // meter stays at 0 and the miss leaves 0.1. The shake is always the meter divided by
            // 10.
            Round().Do(Throws(shots));

            Assert.Equal(beer, Players.BeerCurrentLevel, 3);
            Assert.Equal(beer / 10f, Players.PlayerHandShakingSpeed, 3);
        }

        [Fact]
        public void TheTenthMissSloshesThePlayer()
        {
            // One hit on an empty meter, then nine misses: 0.9, and the round is still running.
            Session s = Round().Do(Throws("3 x x x x x x x x x")).Do("wait 1");
            Assert.False(Session.IsOpen("QuickPlayGameOver"));

            s.Do(Throws("x")).Do("wait 1");

            Assert.True(Session.IsOpen("QuickPlayGameOver"));
            Assert.Equal("SLOSHED", Text("QuickPlayGameOver", "_TitleText"));
            // 1 hit in 11 throws is 9.09, shown as 9 %; the one hit's 10 becomes the best score.
            Assert.Equal("ACCURACY : 9 %", Text("QuickPlayGameOver", "_Accuracy"));
            Assert.Equal(10, Session.Profile.ArcadeBestScore);
        }
    }
}
