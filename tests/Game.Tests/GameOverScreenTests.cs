using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.MatchTests;

namespace Game.Tests
{
    public class GameOverScreenTests
    {
        static GameManager Game { get { return GameManager._instance; } }

        // The 1-on-1 room "1" bets all the player's coins: its game over offers no rematch, also
        // once the coins are counted.
        [Fact]
        public void ChallengeAllOffersNoRematch()
        {
            Session s = new Session().Do("wait 1", "tap Play1On1But", "wait 1", "tap 1");
            Until(s, () => Session.IsOpen("AIModeGamePlayScreen"), 30f);
            ThrowUntil(s, true, "GameOverScreen");
            s.Do("wait 4", "tap RematchBut", "wait 3");

            Assert.Contains("no button RematchBut", s.Output.ToString());
            Assert.True(Session.IsOpen("GameOverScreen"));
            s.Do("tap HomeBtn", "wait 1");
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(0, Host.ErrorCount);
        }

        // In the tournament scene the game over's retry leads to the pre-play popup alone: no
        // round starts behind it until its continue button.
        [Fact]
        public void TournamentRetryWaitsOnThePrePlayPopup()
        {
            Session s = new Session().Do("wait 1", "call ThisSceneHandle TournamentClicked", "wait 1",
                "tap QuickPlayBut", "wait 0.5", "tap ContinueBut", "wait 45", "tap RestartBut", "wait 3");

            Assert.True(Session.IsOpen("PrePlayPopup"));
            Assert.False(Session.IsOpen("QuickPlayGameplay"));
            Assert.NotEqual(eGameState.eRunning, Game._GameState);

            s.Do("tap ContinueBut", "wait 8");
            Assert.True(Session.IsOpen("QuickPlayGameplay"));
            Assert.Equal(eGameState.eRunning, Game._GameState);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The disconnect popup stops time and closes itself after 5 s, starting time again.
        [Fact]
        public void DisconnectPopupClosesItselfAndRestartsTime()
        {
            Session s = new Session().Do("wait 1");
            UIHandler.Instance.LoadPlayerDisconnectdScreen();
            s.Do("wait 1");
            Assert.True(Session.IsOpen("DisconnectFromGame"));
            Assert.Equal(0f, Time.timeScale);

            s.Do("wait 5");
            Assert.False(Session.IsOpen("DisconnectFromGame"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Game._IsPopUpActivated);
            Assert.Equal(0, Host.ErrorCount);
        }
    }
}
