using Xunit;

namespace Game.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ASavedProfileLoadsBackWithEveryField()
        {
            Session first = new Session().Do("wait 0.5");
            Profile p = Session.Profile;
            p.Name = "Ann \"Ace\" O'Neil";
            p.LevelNo = 7; p.TotalGamesPlayed = 12; p.TotalGamesOwn = 8; p.OneOnOneWinCount = 3;
            p.TotalEarnings = 4200; p.PreviousLevelTarget = 300; p.WinStreak = 2; p.coins = 9876;
            p.ArcadeBestScore = 640; p.TotalNoOfThrows = 90; p.TotalSuccessShots = 45; p.MaxUnlockedAI = 4;
            p.ChallengesCleared = 4; p.UsingTableID = 2; p.ShuffleCount = 6; p.RebuttalCount = 1; p.AvatarID = 5;
            p.WinPercentage = 66.5f; p.LevelProgressionValue = 0.25f; p.Accuracy = 0.5f; p.LevelTarget = 700f;
            p.CurrentXPVal = 150f; p.CurrentProgressionValue = 0.375f; p.IncreamentFactor = 1f / 700f;
            p.TablesUnlockedStatus = "1010000000"; p.AchievementUnlockedStatus = "000100000000001";
            p.TutorialStatus = false; p.OnlineTutorialStatus = false; p.ChallengesTutorialStatus = false;
            p.ShuffelPressStatus = false; p.EasyMode = false;
            UnityEngine.PlayerPrefs.SetInt("JShufflCount", 6); // the menu reads the shuffle count from here, as the shop writes it
            PlayerProfilerHandler.Instance.SavePlayerInfo();

            new Session(first.Prefs).Do("wait 0.5");
            Profile q = Session.Profile;
            Assert.Equal(p.Name, q.Name);
            Assert.Equal(new long[] { 7, 12, 8, 3, 4200, 300, 2, 9876, 640, 90, 45, 4, 4, 2, 6, 1, 5 },
                new long[] { q.LevelNo, q.TotalGamesPlayed, q.TotalGamesOwn, q.OneOnOneWinCount, q.TotalEarnings, q.PreviousLevelTarget,
                    q.WinStreak, q.coins, q.ArcadeBestScore, q.TotalNoOfThrows, q.TotalSuccessShots, q.MaxUnlockedAI,
                    q.ChallengesCleared, q.UsingTableID, q.ShuffleCount, q.RebuttalCount, q.AvatarID });
            Assert.Equal(new[] { 66.5f, 0.25f, 0.5f, 700f, 150f, 0.375f, 1f / 700f },
                new[] { q.WinPercentage, q.LevelProgressionValue, q.Accuracy, q.LevelTarget, q.CurrentXPVal, q.CurrentProgressionValue, q.IncreamentFactor });
            Assert.Equal("1010000000", q.TablesUnlockedStatus);
            Assert.Equal("000100000000001", q.AchievementUnlockedStatus);
            Assert.False(q.TutorialStatus || q.OnlineTutorialStatus || q.ChallengesTutorialStatus || q.ShuffelPressStatus || q.EasyMode);
        }
    }
}
