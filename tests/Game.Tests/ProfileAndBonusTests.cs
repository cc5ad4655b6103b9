/*
 * Checks the login state across the settings and profile screens, the achievements unlocked by
 * total earnings and by buying the last table, the claim cycle of a TimedBonusHandler subclass,
 * bonus claims that must stay claimed when the culture changes, and the gift timer across an
 * application pause. State is read through Session.Profile and singletons such as
 * AchievementHandler.Instance and UIHandler.Instance.
 */
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ProfileAndBonusTests
    {
        // A timed bonus of its own (the daily bonus window's handler draws its own countdown).
        class Days : TimedBonusHandler
        {
            /// <summary>
            /// Unity calls Start on a later frame, so the test lets the session run before
            /// claiming; Init runs after the two bonuses of 100 and 200 and the 86400 s wait are
            /// set.
            /// </summary>
            void Start()
            {
                _DailyBonus = new[] { new DailyBonus { BonusValue = 100 }, new DailyBonus { BonusValue = 200 } };
                BonusTime = 24 * 60 * 60;
                Init();
            }
        }

        static Profile P { get { return Session.Profile; } }

        static AchievementData Achievement(int id) { return AchievementHandler.Instance.Achievements[id]; }

        static string TextOf(string screen, string path)
        {
            foreach (GUIItemsManager s in Example.Game.OpenScreens())
            {
                if (s.name == screen) return s.transform.Find(path).GetComponent<Text>().text;
            }
            return null;
        }

        [Fact]
        public void ASignedInPlayerStaysSignedInOnTheProfileAndSettingsScreensAndANewPlayerWinsNoneInPercent()
        {
            Session s = new Session().Do("wait 1");
            Assert.Equal(0f, PlayerProfilerHandler.Instance.WinPercentage);

            // The login state is set directly on the manager, and opening the settings and profile
            // screens must keep it and show LOGOUT.
            GameManager._instance._PlayerLoginState = ePlayerLoginState.LoginFromFB;
            s.Do("tap SettingsBut", "wait 1");
            Assert.Equal(ePlayerLoginState.LoginFromFB, GameManager._instance._PlayerLoginState);
            Assert.Equal("LOGOUT", TextOf("SettingsScreen", "_LoginText"));

            s.Do("tap ProfileButton", "wait 1");
            Assert.Equal(ePlayerLoginState.LoginFromFB, GameManager._instance._PlayerLoginState);
            Assert.Equal("LOGOUT", TextOf("PlayerProfile", "_LoginText"));
            // On the profile screen the same button logs out: the state becomes AsGuest and the
            // text reads LOGIN.
            s.Do("tap FBLoginBut");
            Assert.Equal(ePlayerLoginState.AsGuest, GameManager._instance._PlayerLoginState);
            Assert.Equal("LOGIN", TextOf("PlayerProfile", "_LoginText"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void EarningsPastAThresholdAndTheLastTableBoughtUnlockTheirAchievementsAndAnUnlockRestoresTheSavedOnes()
        {
            Session s = new Session().Do("wait 1");
            // 499900 plus the 250 free coins makes 500150, enough to send achievement 9, while
            // buying tables 1 and 0 does not send 7.
            P.TotalEarnings = 499900;
            s.Do("tap FreeCoinsBut", "wait 1", "tap FreeCoins", "wait 0.5", "tap BackBut", "wait 1",
                "tap ShopBut", "wait 1", "tap TablesTab", "wait 1", "tap 1", "tap 0", "quit");
            Assert.Contains("Send_Achievement \"9\"", s.Output.ToString());
            Assert.DoesNotContain("Send_Achievement \"7\"", s.Output.ToString());

            s = new Session(s.Prefs).Do("wait 1");
            P.coins = 30000;
            // In the relaunched session, tables 2 to 8 are bought without sending 7, and
            // achievement 9's flag reads false until table 9 is bought, after which it reads true.
            s.Do("tap ShopBut", "wait 1", "tap TablesTab", "wait 1", "tap 2", "tap 3", "tap 4", "tap 5", "tap 6", "tap 7", "tap 8");
            Assert.DoesNotContain("Send_Achievement \"7\"", s.Output.ToString());
            Assert.False(Achievement(9).IsaAchieved);
            s.Do("tap 9");
            Assert.Contains("Send_Achievement \"7\"", s.Output.ToString());
            Assert.True(Achievement(9).IsaAchieved);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void TheNextTimedBonusWaitsItsTimeAfterAClaim()
        {
            Session s = new Session().Do("wait 1");
            Days days = new GameObject("Days").AddComponent<Days>();
            s.Do("wait 1");
            // The first claim and a second claim one frame-second later must return these two
            // exact strings.
            Assert.Equal("true_0", days.OnClaim());

            s.Do("wait 1");
            Assert.Equal("false_1", days.OnClaim());
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void HourlyAndDailyCoinsClaimedInOneLanguageStayClaimedInAnother()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // The en-US round pays 250 hourly and 100 daily. th-TH uses the Thai Buddhist
                // calendar by default, and the second round under it must still find both bonuses
                // claimed and pay nothing.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Session s = new Session().Do("wait 1", "tap FreeCoinsBut", "wait 1", "tap FreeCoins", "wait 0.5", "tap BackBut", "wait 1",
                    "tap DailyBonus", "wait 1", "call DailyBonusDays OnButtonClick", "wait 0.5", "tap Close", "wait 1");
                Assert.Equal(2500 + 250 + 100, P.coins);

                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                s.Do("tap FreeCoinsBut", "wait 1", "tap FreeCoins", "wait 0.5", "tap BackBut", "wait 1",
                    "tap DailyBonus", "wait 1", "call DailyBonusDays OnButtonClick", "wait 0.5", "tap Close", "wait 1");
                Assert.Equal(2500 + 250 + 100, P.coins);
                Assert.Equal(0, Host.ErrorCount);
            }
            finally
            {
                // Puts back the culture that was current before the test.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheGiftTimerCountsItsOwnWaitFromItsStartAcrossAPause()
        {
            Session s = new Session().Do("wait 1");
            BonusTimer timer = UIHandler.Instance._BonusTimer;
            // The wait is set to 600 s before the gift is collected. After 2 s of real sleep and a
            // 2 s session wait the timer must read 597 to 598, and a pause and resume of the host
            // must leave it there.
            timer.GetComponent<WaitForBonus>()._WaitForSeconds = 600;
            timer.OnGiftCollected();
            Thread.Sleep(2000);
            s.Do("wait 2");
            Assert.InRange(timer.GetTimer, 597, 598);

            Host.Pause(true);
            Host.Pause(false);
            Assert.InRange(timer.GetTimer, 597, 598);
            Assert.Equal(0, Host.ErrorCount);
        }
    }
}
