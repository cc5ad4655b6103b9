/*
 * Drives the main menu's screens through Sessions: the shop, in-app purchases, free coins, the
 * daily bonus, the profile, settings, achievements and the tournament scene. The first group plays
 * user jobs from a fresh start, and the second pins the rules those jobs rest on, mostly prices,
 * claim timings and what survives a relaunch. A relaunch is a quit followed by new
 * Session(s.Prefs) on the same saved prefs, after which the profile is read again through P. A
 * fresh profile has 2500 coins, 5 shuffles and 2 rebuttals, and most expected numbers are built
 * from that.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        // The store answers every purchase paid.
        class PaidStore : ExternalInterfaceHandler
        {
            /// <summary>
            /// Returns "true" for any request type and product id. The test adds it on a new
            /// GameObject after the session starts, so the purchases that follow succeed; without
            /// it each request is logged as -&gt; false.
            /// </summary>
            protected override string GetPurchaseStatus(eEXTERNAL_REQ_TYPE pReqType, string pProductId)
            {
                return "true";
            }
        }

        static Profile P { get { return Session.Profile; } }

        /// <summary>
        /// Finds the screen among the open ones by name and reads the Text at the given child path;
        /// returns null when no open screen has that name.
        /// </summary>
        static string TextOf(string screen, string path)
        {
            foreach (GUIItemsManager s in Example.Game.OpenScreens())
            {
                if (s.name == screen) return s.transform.Find(path).GetComponent<Text>().text;
            }
            return null;
        }

        /// <summary>
        /// Builds a past moment as invariant-culture text; the tests write it into the claim prefs
        /// to set when the last claim happened.
        /// </summary>
        static string Ago(double hours)
        {
            return DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture);
        }

        // ---- the jobs, each from the example's start ----

        [Fact]
        public void ShopBuysAShuffleAndATableSelectsTheTableAndBackReturnsToTheMenu()
        {
            // Purchase1 on the tab the shop opens on adds a shuffle for 100, and table 3 costs
            // 1500, so 2500 - 100 - 1500 = 900 remains. The first tap on 3 buys the table and the
            // second selects it, and the choice is also saved in PlayerPrefs.
            Session s = new Session().Do("wait 1", "tap ShopBut", "wait 1", "tap Purchase1", "tap TablesTab", "wait 1", "tap 3", "tap 3", "tap BackBut", "wait 1");

            Assert.Equal(2500 - 100 - 1500, P.coins);
            Assert.Equal(6, P.ShuffleCount);
            Assert.Equal("1001000000", P.TablesUnlockedStatus);
            Assert.Equal(3, P.UsingTableID);
            Assert.Equal(3, PlayerPrefs.GetInt("UsingTableID"));
            Assert.True(Session.IsOpen("MainMenu"));
            s.Do("tap ShopBut", "wait 1");
            Assert.True(Session.IsOpen("ShopScreen"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void InAppPurchasesVideosAndOfferWallsCreditNothingWhenUnpaid()
        {
            // Seven taps reach the store: RemoveAdds, Purchase3 and Purchase4 on both the shuffle
            // and rebuttal tabs, and coin packs 1 and 6. Each is logged as a failed InApp request,
            // and no coins, shuffles, rebuttals or ad flag change.
            Session s = new Session().Do("wait 1", "tap RemoveAddsBut", "tap ShopBut", "wait 1",
                "tap VideoAdsShuffle", "tap OfferWallShuffle", "tap Purchase3", "tap Purchase4", "tap RebuttalTab", "wait 1",
                "tap VideoAdsRebuttal", "tap OfferWallRebuttal", "tap Purchase3", "tap Purchase4", "tap CoinsTab", "wait 1",
                "tap 1", "tap 6", "tap OfferWallCoins", "tap VideoAdsCoins", "wait 1");

            Assert.Equal(2500, P.coins);
            Assert.Equal(5, P.ShuffleCount);
            Assert.Equal(2, P.RebuttalCount);
            Assert.Equal(0, PlayerPrefs.GetInt("adsRemoved"));
            Assert.Equal(7, Regex.Matches(s.Output.ToString(), "InApp(Non)?Consumable \"\\d+\" -> false").Count);
            Assert.Contains("Purchase Failed", s.Output.ToString());
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void FreeCoinsPayOnceThenShowTheHourToWait()
        {
            // The first claim pays 250; the session refuses the second tap because the button
            // takes no taps, and the timer text shows close to an hour left.
            Session s = new Session().Do("wait 1", "tap FreeCoinsBut", "wait 1", "tap FreeCoins", "wait 0.5", "tap FreeCoins", "wait 0.5");

            Assert.Equal(2750, P.coins);
            Assert.Contains("FreeCoins on FreeCashScreen takes no taps now", s.Output.ToString());
            Assert.InRange(TimeSpan.Parse(TextOf("FreeCashScreen", "_TimerText")).TotalSeconds, 3590, 3600);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void DailyBonusPaysTheFirstDayOnceAndLocksTheNextForADay()
        {
            // The button handler is called twice, but only the first call pays, 100 coins.
            new Session().Do("wait 1", "tap DailyBonus", "wait 1", "call DailyBonusDays OnButtonClick", "call DailyBonusDays OnButtonClick", "wait 0.5");

            Assert.Equal(2600, P.coins);
            // The digits of the saved JSON status are compared as one string; day 2 shows LOCKED
            // with just under 24 h to go.
            Assert.Equal("1233333", string.Concat(Regex.Matches(PlayerPrefs.GetString("DailyBonusStatus"), "\\d")));
            Assert.Equal("LOCKED", TextOf("DailyRewardsWin", "DailyBonusDays/Day2/ClaimStatus"));
            Assert.InRange(TimeSpan.Parse(TextOf("DailyRewardsWin", "DailyBonusDays/Day2/RemainingTime")).TotalHours, 23.9, 24);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void ProfileShowsTheStatsAndKeepsANewNameAndAvatar()
        {
            Session s = new Session().Do("wait 1", "tap ProfileButton", "wait 1");
            // The coins stat is shown after a colon and two tabs.
            Assert.Equal(":\t\t2500", TextOf("PlayerProfile", "_TotalCoinsText"));

            // The name goes in through the input field's setter and the screen's completion
            // handler, and avatar 3 is picked before the quit; a session on the same prefs must
            // read both back.
            s.Do("call _InputFiled set_text Bob", "call PlayerProfile OnNameChangesCompleted", "tap ImgEditBut", "wait 1", "tap 3", "wait 1", "quit");
            Assert.False(Session.IsOpen("AvatarSelection"));
            Assert.Equal(0, Host.ErrorCount);
            new Session(s.Prefs).Do("wait 1");
            Assert.Equal("Bob", P.Name);
            Assert.Equal(3, P.AvatarID);
        }

        [Fact]
        public void SettingsKeepVolumesAndControlModeAndOpenTheCredits()
        {
            // The slider values are set through their setters, and the screen's change handlers
            // are called by hand, which stores them under SFXVolume and BGVolume.
            Session s = new Session().Do("wait 1", "tap SettingsBut", "wait 1",
                "call _SfxSlider set_value 0.25", "call SettingsScreen OnChangeOfSfxSlider",
                "call _MusicSlider set_value 0.5", "call SettingsScreen OnChnageOfMusicSlider",
                "tap CAEasyBtn", "tap MicroPhoneOn", "tap MicroPhoneOff", "tap GooglePlayLogin", "tap GooglePlayLogOut",
                "tap PrivacyPolicyInfoBut", "tap GameInfoBut", "wait 1");

            Assert.Equal(0.25f, PlayerPrefs.GetFloat("SFXVolume"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("BGVolume"));
            // After the taps EasyMode reads false; both sign-in taps return false from the
            // external interface, the microphone taps send a status, and the privacy button opens
            // a URL.
            Assert.False(P.EasyMode);
            Assert.Equal(2, Regex.Matches(s.Output.ToString(), "SignIn \"\" -> false").Count);
            Assert.Contains("MicStatus \"0\" -> true", s.Output.ToString());
            Assert.Contains("OpenURL: ", s.Output.ToString());
            Assert.True(Session.IsOpen("Credits"));
            s.Do("tap BackBut Credits", "wait 1", "tap BackBut", "wait 1");
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void AnAchievementUnlockedInPlayIsSentAndKeptAcrossAQuit()
        {
            Session s = new Session().Do("wait 1", "tap AchievementBut", "tap GameCenterBut");
            P.coins = 30000;
            // With 30000 coins every table from 1 to 9 is bought; achievement 7 is sent, and after
            // the relaunch the status string holds a 1 at index 7.
            s.Do("tap ShopBut", "wait 1", "tap TablesTab", "wait 1", "tap 1", "tap 2", "tap 3", "tap 4", "tap 5", "tap 6", "tap 7", "tap 8", "tap 9", "wait 0.5", "quit");

            Assert.Contains("Show_Achievement \"\" -> true", s.Output.ToString());
            Assert.Contains("Show_Score \"\" -> true", s.Output.ToString());
            Assert.Contains("Send_Achievement \"7\" -> true", s.Output.ToString());
            new Session(s.Prefs).Do("wait 1");
            Assert.Equal("000000010000000", P.AchievementUnlockedStatus);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void TournamentSavesTheProfileAndLoadsItsSceneWithItsMenuButtons()
        {
            // After 100 is spent on a shuffle, the tournament click saves the profile and loads
            // another scene. There 2400 coins carry over, the ladder button is absent and
            // QuickPlay opens the pre-play popup.
            Session s = new Session().Do("wait 1", "tap ShopBut", "wait 1", "tap Purchase1", "tap BackBut", "wait 1",
                "call ThisSceneHandle TournamentClicked", "wait 1", "tap PlayWinCashBut", "tap QuickPlayBut", "wait 1");

            Assert.Equal("FentaNorBeerPong", Host.LoadedScene);
            Assert.Equal(2400, P.coins);
            Assert.Contains("no button PlayWinCashBut", s.Output.ToString());
            Assert.True(Session.IsOpen("PrePlayPopup"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void TournamentReturnToMenuSavesTheProfileAndLoadsTheMainScene()
        {
            Session s = new Session().Do("wait 1", "call ThisSceneHandle TournamentClicked", "wait 1");
            // A coin value written only in the tournament scene must come back after ReturnToMenu
            // loads MainMenuScene.
            P.coins = 1234;
            s.Do("tap ReturnToMenu", "wait 1");

            Assert.Equal("MainMenuScene", Host.LoadedScene);
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(1234, P.coins);
            Assert.Equal(0, Host.ErrorCount);
        }

        // ---- the rules they rest on ----

        [Theory]
        [InlineData("ShuffleTab", "Purchase2", 180, 2, 0)]
        [InlineData("RebuttalTab", "Purchase1", 150, 0, 1)]
        [InlineData("RebuttalTab", "Purchase2", 280, 0, 2)]
        public void APurchaseTakesItsExactPriceAndAddsItsCount(string tab, string button, int price, int shuffles, int rebuttals)
        {
            Session s = new Session().Do("wait 1");
            // Coins exactly equal to the price are enough: the purchase leaves 0 and opens no
            // out-of-coins screen, and its count adds to the starting 5 shuffles and 2 rebuttals.
            P.coins = price;
            s.Do("tap ShopBut", "wait 1", "tap " + tab, "wait 1", "tap " + button, "wait 0.5");

            Assert.Equal(0, P.coins);
            Assert.Equal(5 + shuffles, P.ShuffleCount);
            Assert.Equal(2 + rebuttals, P.RebuttalCount);
            Assert.False(Session.IsOpen("OutOfCoinsScreen"));
        }

        [Theory]
        [InlineData("ShuffleTab", "Purchase1", 100, "ShopShuffleScreen")]
        [InlineData("RebuttalTab", "Purchase2", 280, "ShopRebuttalScreen")]
        [InlineData("TablesTab", "9", 6000, "ShopTablesScreen")]
        public void TooFewCoinsOpenOutOfCoinsAndTakeNothing(string tab, string button, int price, string screen)
        {
            Session s = new Session().Do("wait 1");
            // One coin short of each price: the out-of-coins screen opens, nothing is bought, and
            // closing it returns to the tab's screen; table 9 costs 6000.
            P.coins = price - 1;
            s.Do("tap ShopBut", "wait 1", "tap " + tab, "wait 1", "tap " + button, "wait 1");

            Assert.True(Session.IsOpen("OutOfCoinsScreen"));
            Assert.Equal(price - 1, P.coins);
            Assert.Equal(5, P.ShuffleCount);
            Assert.Equal(2, P.RebuttalCount);
            Assert.Equal("1000000000", P.TablesUnlockedStatus);
            s.Do("tap CloseButton", "wait 1");
            Assert.True(Session.IsOpen(screen));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void PaidPurchasesCreditWhatTheyBuy()
        {
            Session s = new Session().Do("wait 1");
            new GameObject("PaidStore").AddComponent<PaidStore>();
            // With PaidStore in the scene the ads are removed, shuffle Purchase3 adds 50 (5 to
            // 55), and coin pack 2 adds 2500, which is also counted in TotalEarnings.
            s.Do("tap RemoveAddsBut", "tap ShopBut", "wait 1", "tap Purchase3", "tap CoinsTab", "wait 1", "tap 2", "wait 2");

            Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
            Assert.Equal(55, P.ShuffleCount);
            Assert.Equal(2500 + 2500, P.coins);
            Assert.Equal(2500, P.TotalEarnings);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void OwnedTablesAndTheSelectedOneComeBackOnTheNextLaunch()
        {
            Session s = new Session().Do("wait 1");
            P.coins = 20000;
            // Table 9 is bought, then table 1, and the second tap on 9 selects it, so tables 0, 1
            // and 9 are owned and 9 is in use.
            s.Do("tap ShopBut", "wait 1", "tap TablesTab", "wait 1", "tap 9", "tap 1", "tap 9", "wait 0.5", "quit");
            Assert.Equal("1100000001", P.TablesUnlockedStatus);

            // After the relaunch the tables tab shows SELECTED for 9, SELECT for the other owned
            // tables and GET for the ones not owned.
            new Session(s.Prefs).Do("wait 1", "tap ShopBut", "wait 1", "tap TablesTab", "wait 1");
            Assert.Equal(9, P.UsingTableID);
            Assert.Equal("SELECTED", TextOf("ShopTablesScreen", "_StatusText9"));
            Assert.Equal("SELECT", TextOf("ShopTablesScreen", "_StatusText0"));
            Assert.Equal("SELECT", TextOf("ShopTablesScreen", "_StatusText1"));
            Assert.Equal("GET", TextOf("ShopTablesScreen", "_StatusText2"));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Theory]
        [InlineData(0.5, 0)]
        [InlineData(1.1, 250)]
        public void FreeCoinsComeBackAnHourAfterTheLastClaim(double hoursAgo, int paid)
        {
            Session s = new Session().Do("wait 1");
            // A last claim half an hour ago pays nothing, and one 1.1 h ago pays the 250 again.
            PlayerPrefs.SetString("HourlyBonusLastActivateDate", Ago(hoursAgo));
            s.Do("tap FreeCoinsBut", "wait 1", "tap FreeCoins", "wait 0.5");

            Assert.Equal(2500 + paid, P.coins);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Theory]
        [InlineData(1, 0)]
        [InlineData(25, 200)]
        [InlineData(49, 100)]
        public void TheNextDailyBonusWaitsADayAndTwoDaysStartOver(double hoursAgo, int paid)
        {
            Session s = new Session().Do("wait 1");
            // The status is written as JSON with seven day entries, and the last claim is set back
            // by hoursAgo: 1 h pays nothing, 25 h pays 200 for the next day, and 49 h pays 100,
            // the first day's amount, again.
            PlayerPrefs.SetString("DailyBonusStatus", "[{\"Status\":1},{\"Status\":2},{\"Status\":3},{\"Status\":3},{\"Status\":3},{\"Status\":3},{\"Status\":3}]");
            PlayerPrefs.SetString("DailyBonusLastActivateDate", Ago(hoursAgo));
            s.Do("tap DailyBonus", "wait 1", "call DailyBonusDays OnButtonClick", "wait 0.5");

            Assert.Equal(2500 + paid, P.coins);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void EverySavedProfileFieldComesBackOnTheNextLaunch()
        {
            // Kept for the session only, or set again by the menu at start.
            string[] notSaved = { "noOfThrowInSession", "noOfSucessThrowInSession", "ContinousStreakInSession", "timeDiffrenceInSeconds", "TutorialStatus", "ShuffleCount" };
            Session s = new Session().Do("wait 1");
            Profile before = P;
            int n = 1;
            // Gives every public field of Profile a distinct value: n starts at 2 for the first
            // field, ints take n, longs n × 1000, floats n + 0.5 and bools are flipped. The
            // strings are set by hand, and fields of other types keep their values.
            foreach (FieldInfo f in typeof(Profile).GetFields())
            {
                n++;
                if (f.FieldType == typeof(int)) f.SetValue(before, n);
                else if (f.FieldType == typeof(long)) f.SetValue(before, n * 1000L);
                else if (f.FieldType == typeof(float)) f.SetValue(before, n + 0.5f);
                else if (f.FieldType == typeof(bool)) f.SetValue(before, !(bool)f.GetValue(before));
            }
            before.Name = "Tester";
            before.AvatarID = 4;
            before.TablesUnlockedStatus = "1100000001";
            before.AchievementUnlockedStatus = "100000000000001";
            s.Do("quit");

            new Session(s.Prefs).Do("wait 1");
            foreach (FieldInfo f in typeof(Profile).GetFields())
            {
                // Equals compares the boxed values field by field; the fields in notSaved are
                // skipped, and a failure names the field.
                if (Array.IndexOf(notSaved, f.Name) < 0) Assert.True(Equals(f.GetValue(before), f.GetValue(P)), f.Name);
            }
            Assert.Equal(0, Host.ErrorCount);
        }
    }
}
