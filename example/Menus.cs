// The menu jobs' part of the menu scenes: shop prices and coin packs, the avatars, the
// achievements, the daily bonus days in "DailyRewardsWin", the free coins button, and the
// ThisSceneHandle of the main menu, with the inspector values the scenes give them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void MenusSetup(GameManager manager)
        {
            // Avatar 0 is the default picture; "AvatarSelection" offers 1..10.
            Inspector.Counts["PlayerProfilerHandler._PlayerAvatars"] = 11;
            List<AchievementData> achievements = new List<AchievementData>();
            for (int i = 0; i < 15; i++)
            {
                AchievementData achievement = new AchievementData();
                Set(achievement, "miAchievemntId", i);
                achievements.Add(achievement);
            }
            Set(Inspector.Scene[typeof(AchievementHandler)], "mAchievements", achievements);

            Screens.Setup["ShopShuffleScreen"] = root => Set(root.AddComponent<shopShuffleUIManager>(), "_ShufflePurchaseCost", new[] { 100, 180, 400 });
            Screens.Setup["ShopRebuttalScreen"] = root => Set(root.AddComponent<ShopRebuttalUIManager>(), "_RebuttalPurchaseCost", new[] { 150, 280, 600 });
            Screens.Setup["ShopTablesScreen"] = root => Set(root.AddComponent<ShopTableUiManager>(), "_TableUnlockCosts", new[] { 0, 500, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000 });
            Screens.Setup["ShopCoinScreen"] = ShopCoins;
            // The free coins' claim button is the one the screen greys out until the hour is over.
            Screens.Setup["FreeCashScreen"] = root => Set(root.AddComponent<FreeCashGUIManager>(), "_FreeCoins", ScreenButton(root, "FreeCoins"));
            Screens.Setup["DailyRewardsWin"] = DailyBonusDays;
            Screens.Setup["MainMenu"] = SceneHandle;
            Screens.Setup["MainMenu2"] = SceneHandle;
        }

        static void ShopCoins(GameObject root)
        {
            ShopCoinUiManager shop = root.AddComponent<ShopCoinUiManager>();
            Set(shop, "_Costs", new[] { 0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 49.99f });
            Set(shop, "_Coins", new[] { 1000, 2500, 7500, 17500, 40000, 110000 });
            Set(shop, "InAppDataIds", new[] { "CoinPack1", "CoinPack2", "CoinPack3", "CoinPack4", "CoinPack5", "CoinPack6" });
            // The coin that flies to the coin counter after a purchase, off until cloned.
            GameObject coin = Inspector.Child(root.transform, "AnimatedCoin", typeof(Image), typeof(CoinAnimatios));
            Set(coin.GetComponent<CoinAnimatios>(), "_AnimationSpeed", 2f);
            coin.SetActive(false);
            Set(shop, "mAnimatedCoinObj", coin);
        }

        // Seven days of coins, a day a BonusTime (24 h) after the last claim; each day's button
        // calls OnButtonClick on "DailyBonusDays".
        static void DailyBonusDays(GameObject root)
        {
            GameObject days = Inspector.Child(root.transform, "DailyBonusDays", typeof(BeerPongDailyBonusHandler));
            BeerPongDailyBonusHandler handler = days.GetComponent<BeerPongDailyBonusHandler>();
            int[] coins = { 100, 200, 300, 400, 500, 750, 1000 };
            DailyBonus[] bonus = new DailyBonus[coins.Length];
            handler._BonousDetails = new List<BonousDetails>();
            for (int i = 0; i < coins.Length; i++)
            {
                bonus[i] = new DailyBonus { Day = "Day " + (i + 1), BonusValue = coins[i] };
                Transform day = Inspector.Child(days.transform, "Day" + (i + 1), typeof(Image), typeof(Button)).transform;
                GameObject coin = Inspector.Child(day, "Coin", typeof(Image));
                coin.SetActive(false);
                handler._BonousDetails.Add(new BonousDetails
                {
                    _RewardsButtons = day.GetComponent<Image>(),
                    RemainingTimeText = Inspector.Child(day, "RemainingTime", typeof(Text)).GetComponent<Text>(),
                    TimeStatus = Inspector.Child(day, "TimeStatus", typeof(Text)).GetComponent<Text>(),
                    ClaimStatus = Inspector.Child(day, "ClaimStatus", typeof(Text)).GetComponent<Text>(),
                    RewardText = Inspector.Child(day, "Reward", typeof(Text)).GetComponent<Text>(),
                    _Claim = Inspector.Child(day, "Claim"),
                    _Claimed = Inspector.Child(day, "Claimed"),
                    CoinForAnimation = coin,
                });
            }
            Set(handler, "_DailyBonus", bonus);
            Set(handler, "BonusTime", 24 * 60 * 60);
        }

        // The main menus' ThisSceneHandle, its buttons those of the menu; TournamentClicked is
        // called on "ThisSceneHandle".
        static void SceneHandle(GameObject root)
        {
            ThisSceneHandle handle = Inspector.Child(root.transform, "ThisSceneHandle", typeof(ThisSceneHandle)).GetComponent<ThisSceneHandle>();
            handle.QuickPlay = root.transform.Find("QuickPlayBut").gameObject;
            handle.ChallengePlay = root.transform.Find("PlayWinCashBut").gameObject;
            handle.OneOfOne = root.transform.Find("Play1On1But").gameObject;
            handle.MenuButton = root.transform.Find("ReturnToMenu").gameObject;
            handle.Addcoin = root.transform.Find("AddCoinsBut").gameObject;
            handle.ShopButton = root.transform.Find("ShopBut").gameObject;
            handle.AchievementBut = root.transform.Find("AchievementBut").gameObject;
            handle.GameCenterBut = root.transform.Find("GameCenterBut").gameObject;
        }
    }
}
