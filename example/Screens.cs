// The screen prefabs of the ScreenManagers' _GUIItmManagerPrefabs, as the scenes hold them: each
// a GameObject named as the code loads it, with its manager component, a CanvasGroup, one
// animated panel (so entry and exit take their time, as the prefabs' poses do) and a
// GUIItemButton for each button its OnSelectedEvent handles. "1..15" stands for 1, 2, ... 15.
using System;
using System.Collections.Generic;
using ir.alsavia.lib.Unity.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Screens
    {
        public static readonly List<Tuple<string, Type, string>> Table = new List<Tuple<string, Type, string>>
        {
            S("Loading", typeof(LoadingUIManager), ""),
            S("MainMenu", typeof(MainMenuUIManager), "AddCoinsBut FreeCoinsBut MessageBut ProfileButton QuickPlayBut PlayWinCashBut Play1On1But PlayWithFriendsBut SettingsBut ShopBut GameCenterBut AchievementBut RemoveAddsBut TutorialBut DailyBonus ReturnToMenu"),
            S("TutorialInfoPopup", typeof(GuiItemsManagerExtended), ""),
            S("ComingSoonScreen", typeof(GuiItemsManagerExtended), ""),
            S("PrePlayPopup", typeof(PrePlayPopupUIManager), "AddCoinsBut FreeCoinsBut MessageBut ProfileButton TablesBut ShuffleBut ContinueBut BackBut WatchVideoBtn"),
            S("TutorialGameplay", typeof(TutorialGamePlayUIManager), "RearrangeBut SkipButton"),
            S("QuickPlayGameplay", typeof(QuickPlayUIManager), "PauseBut RearrangeBut ChangeEnv"),
            S("ArcadePauseScreen", typeof(ArcadePauseUIManager), "HomeBut RestartBut ResumeBut"),
            S("ReviveOutOfTimeScreen", typeof(ReviveUIManager), "WatchVideoBut PayCoinsBut CloseButton"),
            S("OutOfResuffleScreen", typeof(OutOfResuffleUIManager), "WatchVideoBut PayCoinsBut CloseButton"),
            S("BouncyHitPopup", typeof(BounceHitUIManager), ""),
            S("QuickPlayGameOver", typeof(QuickPlayGameOverUIManager), "ShareBut HomeBut RestartBut GameCenterBut"),
            S("Challenges", typeof(ChallengesUIMAnager), "1..15 PlayButton ProfileButton FreeCoinsBut AddCoinsBut SettingsBut ShopBut MessageBut GameCenterBut BackBut RightArrowBut LeftArrowBut"),
            S("OpponentLocked", typeof(OpponetLockedUIManager), ""),
            S("OutOfCoinsScreen", typeof(OutOfCoinsScreen), "FreeCoinsBut BuyCoinsBut CloseButton"),
            S("NoCoinsScreen", typeof(NoCoinsUIManager), ""),
            S("MatchDetailsScreen", typeof(MatchDetailsScreen), ""),
            S("AIModeGamePlayScreen", typeof(MultiPlayerGamePlayManager), "PauseButton OptionButton RearrangeCupsButton"),
            S("OnlineModeGamePlayScreen", typeof(MultiPlayerGamePlayManager), "PauseButton OptionButton RearrangeCupsButton"),
            S("PlayerPopupsScreen", typeof(PlayerPopupsUIManager), ""),
            S("PauseScreen", typeof(PauseUIManager), "YesBut NoBut"),
            S("RebuttalSelectionScreen", typeof(RebuttulSelectionUIManager), "CloseButton RebuttalButton WatchVideoBut"),
            S("RebuttalStatusPopup", typeof(RebuttalStatusPopupUIManager), ""),
            S("GameOverScreen", typeof(GameOverUIManager), "AddCoinsBut FreeCoinsBut ProfileButton MessageBut RematchBut NewMatchBut SaveSamplesBut ShareBut HomeBtn"),
            S("LevelUp", typeof(LevelUpUIManager), "CollectBut"),
            S("Play1On1Screen", typeof(Play1on1UIManager), "1..10 PlayButton ProfileButton AddCoinsBut FreeCoinsBut SettingsBut ShopBut MessageBut LeaderBoardBut BackBut RightArrowBut LeftArrowBut"),
            S("OpponentSelectionScreen", typeof(OpponentSelectionUIManager), ""),
            S("InternetInfoScreen", typeof(InternetInfoUIManager), "Connect PlayOffline"),
            S("InternetInfoPop", typeof(InternetInfoPopup), ""),
            S("OpponentLeftInfo", typeof(OpponentLeftUIManager), ""),
            S("DisconnectFromGame", typeof(DisconnectFromGameUIManager), "OkBut"),
            S("Popup", typeof(TextPopupsUIManager), ""),
            S("ShopScreen", typeof(ShopScreenUIManager), "AddCoinsBut ProfileButton ShuffleTab RebuttalTab TablesTab CoinsTab SettingsBut FreeCoinsBut MessageBut BackBut"),
            S("ShopShuffleScreen", typeof(shopShuffleUIManager), "VideoAdsShuffle OfferWallShuffle Purchase1 Purchase2 Purchase3 Purchase4"),
            S("ShopRebuttalScreen", typeof(ShopRebuttalUIManager), "VideoAdsRebuttal OfferWallRebuttal Purchase1 Purchase2 Purchase3 Purchase4"),
            S("ShopTablesScreen", typeof(ShopTableUiManager), "0..9"),
            S("ShopCoinScreen", typeof(ShopCoinUiManager), "1..6 OfferWallCoins VideoAdsCoins"),
            S("FreeCashScreen", typeof(FreeCashGUIManager), "FreeCoins BackBut ProfileButton MessageBut AddCoinsBut WatchVideo MoreCoins MoreShuffles MoreRebuttals"),
            S("DailyRewardsWin", typeof(DailyRewardsScript), "Close"),
            S("PlayerProfile", typeof(PlayerProileUIManager), "FreeCoinsBut MessageBut AddCoinsBut CloseBut AchievementBut FBLoginBut ImgEditBut"),
            S("AvatarSelection", typeof(AvatarSelectionUIManager), "CloseBut 1..10"),
            S("SettingsScreen", typeof(SettingsGUIManager), "BackBut ProfileButton MessageBut FreeCoinsBut AddCoinsBut ShopBut GameInfoBut FBLoginButton GooglePlayLogin GooglePlayLogOut CAEasyBtn CAHardBtn MicroPhoneOff MicroPhoneOn PrivacyPolicyInfoBut"),
            S("Credits", typeof(CreditsUIManager), "BackBut MoreGamesBut"),
            S("MessagesScreen", typeof(MessagesUIManager), "ProfileButton FreeCoinsBut AddCoinsBut BackBut"),
        };

        // Extra set-up of a screen's prefab, by screen name (Screens.Setup[name] = ...), run before its
        // manager is added and its fields are filled; a set-up that adds the manager itself (to set
        // its fields first) keeps it.
        public static readonly Dictionary<string, Action<GameObject>> Setup = new Dictionary<string, Action<GameObject>>();

        static Tuple<string, Type, string> S(string name, Type manager, string buttons)
        {
            return Tuple.Create(name, manager, buttons);
        }

        public static GameObject[] Build()
        {
            List<GameObject> prefabs = new List<GameObject>();
            foreach (Tuple<string, Type, string> s in Table)
            {
                GameObject root = Host.CreatePrefab(s.Item1);
                root.AddComponent<RectTransform>();
                root.AddComponent<CanvasGroup>();
                Animated(Inspector.Child(root.transform, "Panel"));
                foreach (string button in Names(s.Item3))
                {
                    Inspector.Child(root.transform, button, typeof(Image), typeof(Button), typeof(GUIItemButton));
                }
                Action<GameObject> setup;
                if (Setup.TryGetValue(s.Item1, out setup))
                {
                    setup(root);
                }
                if (root.GetComponent<GUIItemsManager>() == null)
                {
                    root.AddComponent(s.Item2);
                }
                Inspector.Fill(root);
                prefabs.Add(root);
            }
            return prefabs.ToArray();
        }

        static IEnumerable<string> Names(string list)
        {
            foreach (string part in list.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int dots = part.IndexOf("..", StringComparison.Ordinal);
                if (dots < 0)
                {
                    yield return part;
                    continue;
                }
                for (int i = int.Parse(part.Substring(0, dots)); i <= int.Parse(part.Substring(dots + 2)); i++)
                {
                    yield return i.ToString();
                }
            }
        }

        // A panel that slides in from the right, and out to the left, in a quarter of a second.
        public static void Animated(GameObject panel)
        {
            panel.AddComponent<Image>();
            panel.AddComponent<GUIItemImage>();
            GUIAnimator animator = panel.AddComponent<GUIAnimator>();
            List<GUIAnimationState> poses = new List<GUIAnimationState>();
            foreach (eAnimatedStateType type in Enum.GetValues(typeof(eAnimatedStateType)))
            {
                string pose = type.ToString();
                float x = pose.EndsWith("PreEnter") ? 1080f : pose.EndsWith("PostExit") ? -1080f : 0f;
                poses.Add(new GUIAnimationState { _AnimatedStateType = type, _Position = new Vector3(x, 0f, 0f), _AnimationTime = 0.25f });
            }
            animator._GUIAnimationState = poses.ToArray();
        }
    }
}
