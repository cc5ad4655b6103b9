/*
 * Plays whole matches through a scripted Session against the live GameManager singleton and checks
 * turns, rebuttals, overtime, payouts, XP and the AI's planned throws. The helpers build on one
 * another: Until advances the session in 0.1 s waits while it polls a condition, PlayersThrow
 * reads the manager to tell when a swipe will be taken, Throw waits for that moment and swipes,
 * and ThrowUntil repeats throws until a screen opens or a condition holds. Each test starts a new
 * Session and reads state through the static Session.Profile, GameManager._instance and Host.
 * Several tests first write profile values such as MaxUnlockedAI or coins, and only then tap into
 * the menus that read them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Reads GameManager._instance on each access instead of keeping it, so a helper queries
        /// the manager that exists at the moment of the call.
        /// </summary>
        static GameManager Game { get { return GameManager._instance; } }
        /// <summary>
        /// Index 0 is the side the swipes play, since PlayersThrow requires current player id 0,
        /// and index 1 is the opponent, whose throw counters the tests read.
        /// </summary>
        internal static PlayersDataHandler.Player Side(int id) { return Game._PlayersDataRef._Players[id]; }

        // Frames, a tenth of a second at a time, until done holds (at most max seconds).
        internal static void Until(Session s, Func<bool> done, float max = 90f)
        {
            // done is tested before each wait, so a condition that already holds costs no frames;
            // otherwise the loop sends about max × 10 waits of 0.1 s before it gives up.
            for (float t = 0f; t < max && !done(); t += 0.1f)
            {
                s.Do("wait 0.1");
            }
            // done is evaluated once more after the loop so that the last wait still counts; on
            // failure the message is the last non-empty line of the session's output, which shows
            // what the game did last.
            Assert.True(done(), s.Output.ToString().Split('\n').Last(l => l.Length > 0));
        }

        internal static bool PlayersThrow()
        {
            // A swipe is only worth sending when all six hold: the match is running, the throw
            // turn is the player's, the current player id is 0, input is idle, the camera is still
            // and no pop-up is open.
            return Game._GameState == eGameState.eRunning && Game._TurnToMakeThrow == eTurnToMakeThrow.Player
                && Game._PlayersDataRef.GetCurrentPlayerID == 0 && Game._InputControllerRef.InputState == geInputState.Idle
                && Game._InputControllerRef.CameraMovement == eCameraMovement.None && !Game._IsPopUpActivated;
        }

        // The player's next throw: a swipe up the screen and, for a hit, the ball in the first cup
        // still standing on the far rack.
        internal static void Throw(Session s, bool hit)
        {
            Until(s, PlayersThrow);
            s.Do("swipe 540 500 540 1100");
            // Confirms the swipe was taken: if the input is still Idle the throw was ignored, and
            // the test fails here rather than waiting for a ball that never flies.
            Assert.NotEqual(geInputState.Idle, Game._InputControllerRef.InputState);
            if (hit)
            {
                // When several objects named PlayerPattern exist, the last one listed by Host is
                // used; GetChild(0) is the first cup still under it, so repeated hits work through
                // the rack as hit cups leave it.
                GameObject rack = Host.GameObjects.Last(g => g.name == "PlayerPattern");
                s.Do("hit PlayerPattern/" + rack.transform.GetChild(0).name);
            }
        }

        // Throws until the screen opens, or until done holds.
        internal static void ThrowUntil(Session s, bool hit, string screen)
        {
            // Wraps the screen name in a condition for the general overload.
            ThrowUntil(s, hit, () => Session.IsOpen(screen));
        }

        internal static void ThrowUntil(Session s, bool hit, Func<bool> done)
        {
            while (!done())
            {
                // Between throws it waits for either the player's turn or the goal, so the AI's
                // turn and any screens that open in the meantime pass without a swipe.
                Until(s, () => PlayersThrow() || done());
                // done is checked again because the wait may have ended on it; throwing then would
                // swipe into a finished match or an open screen.
                if (!done())
                {
                    Throw(s, hit);
                }
            }
        }

        // A ladder match quit from its pause screen, then back from the ladder to the main menu.
        static readonly string[] QuitToTheMenu = { "tap PauseButton", "wait 0.5", "tap YesBut", "wait 1", "tap BackBut", "wait 1" };

        /// <summary>
        /// Opens the ladder through PlayWinCashBut and picks opponent ai from its list.
        /// MaxUnlockedAI is written before the taps so that the list opened next reads it. Callers
        /// pass one less than the opponent (0 for 1, 5 for 6, 14 for 15), which the entry test
        /// shows is enough to pass the lock.
        /// </summary>
        static Session Challenge(int ai, int unlocked = 0)
        {
            Session s = new Session().Do("wait 1");
            Session.Profile.MaxUnlockedAI = unlocked;
            s.Do("tap PlayWinCashBut", "wait 1", "tap " + ai);
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"));
            return s;
        }

        [Fact]
        public void ChallengeLadderMatchAlternatesWithTheAIAndIsWonByClearingItsCups()
        {
            Session s = Challenge(1);
            bool aiThrew = false;
            // The player hits every throw, and each pass waits for the next player turn or the
            // end, so the AI's turns happen in between.
            while (Game._GameState != eGameState.eGameOver)
            {
                Until(s, () => PlayersThrow() || Game._GameState == eGameState.eGameOver);
                // Any throw the AI made, hit or miss, shows in side 1's counters, and |= keeps the
                // flag true once it is set.
                aiThrew |= Side(1)._NoOfThrows + Side(1)._NoOfSuccessThrows > 0;
                if (Game._GameState != eGameState.eGameOver)
                {
                    Throw(s, true);
                }
            }

            Assert.True(aiThrew);
            Assert.Equal(eWinner.Player1, Game._Winner);
            Until(s, () => Session.IsOpen("GameOverScreen"));
            // From 2500 coins the entry bet of 100 leaves 2400, and the win pays twice the bet,
            // 200, giving 2600; the payout can land after the screen opens, hence the 5 s
            // allowance.
            Until(s, () => Session.Profile.coins == 2600, 5f);
            // Beating opponent 1 raises MaxUnlockedAI from 0 to 1.
            Assert.Equal(1, Session.Profile.MaxUnlockedAI);
            // After a ladder win NewMatchBut returns to the opponent list, Challenges, instead of
            // starting a match.
            s.Do("wait 1", "tap NewMatchBut", "wait 1");
            Assert.True(Session.IsOpen("Challenges"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Theory]
        [InlineData(0, 2500, "OpponentLocked", 2500)]
        [InlineData(1, 50, "OutOfCoinsScreen", 50)]
        [InlineData(1, 2500, "MatchDetailsScreen", 2400)]
        public void ChallengeEntryChecksTheLockAndTheFeeAndTakesTheBet(int unlocked, int coins, string screen, int coinsLeft)
        {
            // All three cases tap opponent 2. With MaxUnlockedAI 0 it is locked and no coins move.
            // With 50 coins the fee cannot be paid. With 2500 coins and unlock 1 the match details
            // open and the bet of 100 leaves 2400.
            Session s = new Session().Do("wait 1");
            Session.Profile.MaxUnlockedAI = unlocked;
            Session.Profile.coins = coins;
            s.Do("tap PlayWinCashBut", "wait 1", "tap 2", "wait 0.5");
            Until(s, () => Session.IsOpen(screen), 2f);
            // The 6 s wait lets the details screen hand over to the game, so only the paid case
            // ends with the gameplay screen open.
            s.Do("wait 6");

            Assert.Equal(coinsLeft, Session.Profile.coins);
            Assert.Equal(screen == "MatchDetailsScreen", Session.IsOpen("AIModeGamePlayScreen"));
        }

        [Fact]
        public void OneOnOneNeedsTheNetworkTakesTheRoomsBetAndReplaysARecordedPlayer()
        {
            // Offline, the 1-on-1 button opens the network notice instead of the rooms.
            Session s = new Session().Do("wait 1", "offline", "tap Play1On1But", "wait 0.5");
            Assert.True(Session.IsOpen("InternetInfoScreen"));

            // Back online, PlayOffline closes the notice; room 2 then passes through opponent
            // selection, which may take up to 30 s before play starts.
            s.Do("online", "tap PlayOffline", "wait 1", "tap Play1On1But", "wait 1", "tap 2");
            Until(s, () => Session.IsOpen("OpponentSelectionScreen"), 3f);
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"), 30f);
            // Room 2 takes a bet of 200 from the starting 2500.
            Assert.Equal(2300, Session.Profile.coins);
            // The opponent is a replayed recording, named PLAYER plus digits and backed by the
            // sample set whose _overallAccuracy has n equal to 30.
            Assert.Matches("^PLAYER [0-9]+$", Game._AIControllerRef.GetOnlineOpponentName());
            Assert.Equal(30, PlayerSamples.Instance.AISamples.GetField("_overallAccuracy").n);

            // Samples/30: a miss, then a hit in the cup at the front of the player's rack.
            while (Side(1)._NoOfSuccessThrows == 0)
            {
                // The player keeps missing, which hands the turn back, until the replayed side
                // lands its first hit.
                Throw(s, false);
                s.Do("wait 1");
            }
            s.Do("wait 1");
            // The hit cup is gone from the opponent's rack: Cup0 is no longer found, 9 cups remain
            // and side 1 counts one throw.
            Transform rack = Host.GameObjects.Last(g => g.name == "OpponentPattern").transform;
            Assert.Null(rack.Find("Cup0"));
            Assert.Equal(9, rack.childCount);
            Assert.Equal(1, Side(1)._NoOfThrows);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The AI of level 15 never misses: it clears the player's rack, and the player, who has 2
        // rebuttals, takes one and throws until a miss or his last cup.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ALastCupOffersARebuttalWhichEndsTheMatchOrStartsOvertime(bool hitsAll)
        {
            // Opponent 15 needs MaxUnlockedAI 14; the player then misses every throw until the
            // rebuttal offer opens.
            Session s = Challenge(15, 14);
            ThrowUntil(s, false, "RebuttalSelectionScreen");
            s.Do("wait 0.5", "tap RebuttalButton", "wait 0.5");
            // Taking the rebuttal spends one of the 2 a fresh profile has, and the game switches
            // to rebuttal running.
            Assert.Equal(1, Session.Profile.RebuttalCount);
            Assert.Equal(eGameRunningType.Rebuttal, Game._GameRunningType);

            // hitsAll decides whether every rebuttal throw hits or every one misses.
            ThrowUntil(s, hitsAll, "RebuttalStatusPopup");
            s.Do("wait 0.1");
            string info = Example.Game.OpenScreens().First(m => m.name == "RebuttalStatusPopup").GetComponent<RebuttalStatusPopupUIManager>().InfoText.text;
            if (!hitsAll)
            {
                Assert.Equal("Rebuttal Failed \n You Lose!", info);
                Until(s, () => Session.IsOpen("GameOverScreen"), 6f);
                s.Do("wait 3");
                // After the loss the profile holds 1100 coins, the loss XP of 25 and a win streak
                // reset to 0, and Rematch opens NoCoinsScreen instead of a match.
                Assert.Equal(1100, Session.Profile.coins);
                Assert.Equal(25, Session.Profile.CurrentXPVal);
                Assert.Equal(0, Session.Profile.WinStreak);
                s.Do("tap RematchBut", "wait 0.5");
                Assert.True(Session.IsOpen("NoCoinsScreen"));
                return;
            }
            Assert.Equal("Rebuttal Successful!", info);
            Until(s, () => Game._GameRunningType == eGameRunningType.OverTime, 6f);
            // Overtime sets up three cups on each rack.
            Assert.Equal(3, Game._PatternGenerator.GetTotalCups(0));
            Assert.Equal(3, Game._PatternGenerator.GetTotalCups(1));

            // In overtime the first side to clear three cups wins: no second rebuttal.
            ThrowUntil(s, false, "GameOverScreen");
            Assert.Equal(1, Session.Profile.RebuttalCount);
            Assert.Equal(10, Side(1)._NoOfSuccessThrows);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The AI of level 6 has one rebuttal and hits half its throws: it takes the rebuttal when
        // the player clears its rack, and misses.
        [Fact]
        public void TheAIUsesItsOwnRebuttalAndLosesWhenItMisses()
        {
            // Opponent 6 needs MaxUnlockedAI 5. The player hits every throw until the AI's
            // rebuttal offer opens; the AI takes it without a tap, and its rebuttal count drops to
            // 0.
            Session s = Challenge(6, 5);
            ThrowUntil(s, true, "RebuttalSelectionScreen");
            Until(s, () => Game._GameRunningType == eGameRunningType.Rebuttal, 5f);
            Assert.Equal(0, Game._AIControllerRef.GetAIRebuttals);
            Until(s, () => Session.IsOpen("GameOverScreen"), 20f);
            s.Do("wait 3");

            // With the twice-the-bet payout, ending at 3000 from 2500 is a net gain of one bet,
            // 500; the win also raises the unlock to 6.
            Assert.Equal(3000, Session.Profile.coins);
            Assert.Equal(6, Session.Profile.MaxUnlockedAI);
            // A won ladder match offers the next game, not a rematch.
            s.Do("tap RematchBut", "wait 3");
            // The session reports a tap on an absent button in its output instead of failing, so
            // the test checks that line and that the screen and coins are unchanged.
            Assert.Contains("no button RematchBut", s.Output.ToString());
            Assert.False(Session.IsOpen("AIModeGamePlayScreen"));
            Assert.Equal(3000, Session.Profile.coins);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void MatchEndPaysTwiceTheBetAddsXPAndTheLevelUpGivesItsBonus()
        {
            // The profile starts at level 1 with 50 XP, so the 75 of a win passes the 100 target.
            Session s = new Session().Do("wait 1");
            Session.Profile.CurrentXPVal = 50;
            s.Do("tap Play1On1But", "wait 1", "tap 2");
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"), 30f);
            ThrowUntil(s, true, "GameOverScreen");
            s.Do("wait 0.5");
            Assert.True(Session.IsOpen("LevelUp"));
            // While LevelUp shows, only the room's bet of 200 has been taken; the payout arrives
            // during the next 2 s.
            Assert.Equal(2300, Session.Profile.coins);
            s.Do("wait 2");

            Profile p = Session.Profile;
            // 2300 plus twice the bet, 400, gives 2700; 50 + 75 = 125 XP less the 100 target
            // leaves 25 at level 2; the win starts a streak of 1 and counts one 1-on-1 win.
            Assert.Equal(new long[] { 2700, 2, 25, 1, 1 }, new long[] { p.coins, p.LevelNo, (long)p.CurrentXPVal, p.WinStreak, p.OneOnOneWinCount });
            s.Do("tap CollectBut", "wait 0.5");
            // Collecting the level-up bonus adds 100 coins, 2 rebuttals (2 to 4) and 2 shuffles (5
            // to 7).
            Assert.Equal(new long[] { 2800, 4, 7 }, new long[] { p.coins, p.RebuttalCount, p.ShuffleCount });
            s.Do("tap HomeBtn", "wait 1");
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(7, Session.Profile.ShuffleCount);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The re-rack button shows once six of the AI's cups are left; the shuffle it spends stays
        // spent when the main menu opens again.
        [Fact]
        public void ReRackInAMatchSpendsAShuffleThatTheMenuKeeps()
        {
            Session s = Challenge(1);
            Until(s, PlayersThrow);
            // The re-rack button is looked up once the match is running, and ThrowUntil then polls
            // its active state while the player hits.
            GameObject button = Example.Game.OpenScreens().First(m => m.name == "AIModeGamePlayScreen").GetComponent<MultiPlayerGamePlayManager>()._ResetPatternButton.gameObject;
            ThrowUntil(s, true, () => button.activeInHierarchy);
            s.Do("tap RearrangeCupsButton", "wait 1");
            // The re-rack spends one of the 5 starting shuffles and leaves the count of six cups.
            Assert.Equal(4, Session.Profile.ShuffleCount);
            Assert.Equal(6, Game._PatternGenerator.GetTotalCups(0));

            s.Do(QuitToTheMenu);
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(4, Session.Profile.ShuffleCount);
            Assert.Equal(0, Host.ErrorCount);
        }

        // A ladder match sets the AI of the ladder; the 1-on-1 rooms still get a recorded player.
        [Fact]
        public void OneOnOneAfterALadderMatchStillReplaysARecordedPlayer()
        {
            Session s = Challenge(1);
            Until(s, PlayersThrow);
            // The ladder match is quit as soon as the player may throw, and 1-on-1 room 2 is then
            // entered from the menu.
            s.Do(QuitToTheMenu).Do("tap Play1On1But", "wait 1", "tap 2");
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"), 30f);

            Assert.Matches("^PLAYER [0-9]+$", Game._AIControllerRef.GetOnlineOpponentName());
            Assert.Equal(30, PlayerSamples.Instance.AISamples.GetField("_overallAccuracy").n);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Theory]
        [InlineData("PlayWinCashBut", "1", "Challenges")]
        [InlineData("Play1On1But", "2", "Play1On1Screen")]
        public void PauseHoldsTheMatchNoResumesAndYesQuitsToTheRooms(string mode, string room, string rooms)
        {
            // mode and room pick either ladder opponent 1, which quits back to Challenges, or
            // 1-on-1 room 2, which quits back to Play1On1Screen.
            Session s = new Session().Do("wait 1", "tap " + mode, "wait 1", "tap " + room);
            Until(s, PlayersThrow, 40f);
            s.Do("tap PauseButton", "wait 0.5");
            Assert.True(Session.IsOpen("PauseScreen"));
            // In a ladder match the pause stops Time.time, while in 1-on-1 time goes on, so equal
            // clocks after a 1 s wait are expected only for the ladder.
            float clock = Time.time;
            s.Do("wait 1");
            Assert.Equal(mode == "PlayWinCashBut", Time.time == clock);

            s.Do("tap NoBut", "wait 0.5");
            Assert.False(Session.IsOpen("PauseScreen"));
            // Resuming sets the time scale to 0.8, not 1, and the player can throw at once.
            Assert.Equal(0.8f, Time.timeScale);
            Assert.True(PlayersThrow());

            s.Do("tap PauseButton", "wait 0.5", "tap YesBut", "wait 1");
            Assert.True(Session.IsOpen(rooms));
            Assert.False(Session.IsOpen("AIModeGamePlayScreen"));
            Assert.Equal(eGameState.eIdle, Game._GameState);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The turn goes to the AI when the player's 10 s run out and after a miss; after three
        // hits in a row the player throws again.
        [Fact]
        public void TurnPassesOnTheTimerAndOnAMissButStaysAfterThreeHits()
        {
            Session s = Challenge(1);
            Until(s, PlayersThrow);
            // 13 s is past the 10 s turn timer with margin, so the AI has the turn by now.
            s.Do("wait 13");
            Assert.Equal(1, Game._PlayersDataRef.GetCurrentPlayerID);

            // Throw first waits out the AI's turn; 2.5 s after the miss the turn is the AI's
            // again.
            Throw(s, false);
            s.Do("wait 2.5");
            Assert.Equal(1, Game._PlayersDataRef.GetCurrentPlayerID);

            // Each pass waits for the player's turn and hits; 2 s later the current id reads 1
            // after the first and second hits and 0 after the third.
            for (int hits = 1; hits <= 3; hits++)
            {
                Throw(s, true);
                s.Do("wait 2");
                Assert.Equal(hits < 3 ? 1 : 0, Game._PlayersDataRef.GetCurrentPlayerID);
            }
            Assert.True(PlayersThrow());
            // Each hit fills a tenth of a beer meter.
            Assert.All(new[] { Side(0), Side(1) }, p => Assert.InRange(p._CurrentBeerLevel, 0f, 1f));
        }

        // Challenge mode: the AI's throws are sets of a fifth of 1000 / accuracy, two hits in each.
        [Theory]
        [InlineData(30, 33)]
        [InlineData(55, 18)]
        [InlineData(100, 10)]
        public void AIHitsTwoInEachFifthOfItsThrows(int accuracy, int throws)
        {
            // The session only starts the manager; the test then drives AIController directly in
            // edit mode for opponent 0 at the given accuracy, and OnStart builds iThrowOrder.
            new Session().Do("wait 1");
            AIController ai = Game._AIControllerRef;
            ai.isEditMode = true;
            ai._AIPlayersData[0]._iAccuracy = accuracy;
            ai._CurrentAIId = 0;
            ai.OnStart();

            // The length is 1000 / accuracy in integer division: 1000 / 30 = 33, 1000 / 55 = 18,
            // 1000 / 100 = 10.
            Assert.Equal(throws, ai.iThrowOrder.Length);
            int start = 0;
            for (int set = 0; set < 5; set++)
            {
                // The first throws % 5 sets take one extra throw: 33 splits into 7, 7, 7, 6, 6, 18
                // into 4, 4, 4, 3, 3, and 10 into five sets of 2.
                int size = throws / 5 + (set < throws % 5 ? 1 : 0);
                Assert.Equal(2, ai.iThrowOrder.Skip(start).Take(size).Sum());
                start += size;
            }
        }

        // Level n needs the targets of the levels before it plus n x 100 XP; a win is 75, a loss 25.
        [Theory]
        [InlineData(1, 0, 0, true, 1, 75, 100)]
        [InlineData(1, 0, 0, false, 1, 25, 100)]
        [InlineData(1, 0, 50, true, 2, 25, 300)]
        [InlineData(2, 100, 290, false, 3, 15, 600)]
        public void XPFillsLevelTargets(int level, int previousTargets, int xp, bool won, int newLevel, int newXP, int nextTarget)
        {
            // Tracing the rows: at level 1, 50 + 75 = 125 passes the 100 target and leaves 25 at
            // level 2; at level 2 the target is 100 + 200 = 300, so 290 + 25 = 315 leaves 15 at
            // level 3.
            new Session().Do("wait 1");
            Profile p = Session.Profile;
            p.LevelNo = level;
            p.PreviousLevelTarget = previousTargets;
            p.CurrentXPVal = xp;
            // The mode is set to the ladder before the call, as it would be during a ladder match.
            Game._GameMode = eGameMode.PlayWinCash;
            Game._PlayerProfilerHandlerRef.IncreaseLevelProgression(won);
            Assert.Equal(newLevel, p.LevelNo);
            Assert.Equal(newXP, p.CurrentXPVal);

            // A second, losing call is made to read the next target: 300 once at level 2 (100 +
            // 200) and 600 at level 3 (300 + 300).
            Game._PlayerProfilerHandlerRef.IncreaseLevelProgression(false);
            Assert.Equal(nextTarget, p.LevelTarget);
        }
    }
}
