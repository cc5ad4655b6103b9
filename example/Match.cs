// The match jobs' part of the menu scene: the challenge ladder's computer players, entry fees
// and XP, the 1-on-1 rooms, the opponent names and recorded throws from Resources, the
// opponent search scroller, the turn timer, and the screens' scroll views.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void MatchSetup(GameManager manager)
        {
            // The AI's sure shots fly to the cup in an arc: up 0.3, down 0.55 to the cup's top.
            Set(Inspector.Scene[typeof(InputControl)], "_AnimationCurveDirY", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(0.9f, 0.1f), new Keyframe(1f, -0.55f)));
            AIController ai = (AIController)Inspector.Scene[typeof(AIController)];
            ai._AIPlayersData = new AIData[15];
            for (int i = 0; i < ai._AIPlayersData.Length; i++)
            {
                // The ladder gets harder: accuracy 30% .. 100%, one level up every AI.
                ai._AIPlayersData[i] = new AIData { _sName = "AI " + (i + 1), _LevelNo = i + 1, _AIId = i, _iAccuracy = 30 + 5 * i,
                    _WinningRating = 10, _LossRating = 5, _WinningXP = 75, _TargetWins = 1, _Rebuttals = i / 5 };
            }
            ai.OpponentNames = (TextAsset)Resources.Load("OpponentNames");
            // One file of recorded throws for each of three accuracy levels: Samples/30, /40, /50.
            Set(Inspector.Scene[typeof(PlayerSamples)], "mFilesCount", new[] { 2, 2, 2 });

            Screens.Setup["Challenges"] = root =>
            {
                ChallengesUIMAnager challenges = root.AddComponent<ChallengesUIMAnager>();
                int[] fees = new int[15];
                float[] xp = new float[15];
                for (int i = 0; i < fees.Length; i++)
                {
                    fees[i] = i * 100;
                    xp[i] = 75f;
                }
                Set(challenges, "_EntryCoins", fees);
                Set(challenges, "_xp", xp);
                ScrollSnap snap = RoomsScrollView(root.transform, 15);
                Set(challenges, "_scrollRef", snap);
                Set(challenges, "_scrollBarRef", snap.GetComponent<ScrollRect>().horizontalScrollbar);
            };
            foreach (string field in new[] { "_BGs", "_InfoImg", "_PlayerBGs", "_PlayerImgs", "_PlayerNameBGs", "_PlayerNameTexts", "_RoomInfoText", "_EntryCoinsText", "_Dots" })
            {
                Inspector.Counts["ChallengesUIMAnager." + field] = 15;
            }

            Screens.Setup["Play1On1Screen"] = root =>
            {
                Play1on1UIManager rooms = root.AddComponent<Play1on1UIManager>();
                // RoomInfo is internal to the game's assembly: made as the serializer makes it.
                Type roomType = typeof(Play1on1UIManager).Assembly.GetType("RoomInfo");
                int[] fees = { 100, 200, 300, 500, 750, 1000, 1500, 2000, 3000, 5000 };
                Array info = Array.CreateInstance(roomType, fees.Length);
                for (int i = 0; i < fees.Length; i++)
                {
                    object room = Activator.CreateInstance(roomType, true);
                    Set(room, "EntryCoins", fees[i]);
                    // Chances of the recorded players' accuracy levels 30, 40, 50.
                    Set(room, "Accuracy", i < 3 ? new[] { 1, 0, 0 } : i < 6 ? new[] { 0, 1, 0 } : new[] { 0, 0, 1 });
                    info.SetValue(room, i);
                }
                Set(rooms, "_RoomInfo", info);
                ScrollSnap snap = RoomsScrollView(root.transform, 10);
                Set(rooms, "_scrollRef", snap);
                Set(rooms, "_scrollBarRef", snap.GetComponent<ScrollRect>().horizontalScrollbar);
            };

            Screens.Setup["OpponentSelectionScreen"] = root =>
            {
                OpponentSelectionUIManager search = root.AddComponent<OpponentSelectionUIManager>();
                Set(search, "_TimeLimitToFindFriend", 6f);
                // The column of faces that rolls by while the opponent is looked for.
                OpponentSelectionScroller scroller = Inspector.Child(root.transform, "Scroller").AddComponent<OpponentSelectionScroller>();
                scroller.speed = 3f;
                scroller._Images = new GameObject[5];
                for (int i = 0; i < scroller._Images.Length; i++)
                {
                    scroller._Images[i] = Inspector.Child(scroller.transform, "Face" + i, typeof(Image), typeof(SliderMovement));
                    scroller._Images[i].transform.localPosition = new Vector3(0f, -143.9f * i, 0f);
                }
                Set(search, "scrollerRef", scroller);
            };

            // The loading screen goes at once, so the match screen is up before its racks start.
            Screens.Setup["Loading"] = root => { root.transform.Find("Panel").GetComponent<GUIAnimator>()._GUIAnimationState = new GUIAnimationState[0]; };
            Screens.Setup["AIModeGamePlayScreen"] = root =>
            {
                // Seconds a side has for its throw; the re-rack button shows when a re-rack is due; the
                // screen's beer meter is set as the scene's others are.
                MultiPlayerGamePlayManager match = root.AddComponent<MultiPlayerGamePlayManager>();
                match._Timer = 10f;
                match._ResetPatternButton = ScreenButton(root, "RearrangeCupsButton");
                match._BeerMeterController = BeerMeter(Inspector.Child(root.transform, "BeerMeter"));
            };
            Screens.Setup["RebuttalSelectionScreen"] = root =>
            {
                RebuttulSelectionUIManager rebuttal = root.AddComponent<RebuttulSelectionUIManager>();
                Set(rebuttal, "_CloseButton", ScreenButton(root, "CloseButton"));
                Set(rebuttal, "_RebuttalButton", ScreenButton(root, "RebuttalButton"));
                Set(rebuttal, "_WatchVideoButton", ScreenButton(root, "WatchVideoBut"));
            };
            Screens.Setup["PlayerPopupsScreen"] = root => { root.AddComponent<PlayerPopupsUIManager>()._FPopupLifeTime = 1f; };
            Screens.Setup["GameOverScreen"] = root =>
            {
                GameOverUIManager over = root.AddComponent<GameOverUIManager>();
                Set(over, "opponentAvilableTime", 10f);
                // The buttons show once the coins are counted.
                Set(over, "_PlayAgainButton", ScreenButton(root, "RematchBut"));
                Set(over, "_NewMatchButton", ScreenButton(root, "NewMatchBut"));
                Set(over, "_HomeButton", ScreenButton(root, "HomeBtn"));
                Set(over, "_ShareButton", ScreenButton(root, "ShareBut"));
                // The "play again?" texts sit in speech bubbles that the screen shows and hides.
                foreach (string side in new[] { "_PlayerPlayAgainText", "_OpponentPlayAgainText" })
                {
                    Set(over, side, Inspector.Child(Inspector.Child(root.transform, side + "Bubble").transform, side, typeof(Text)));
                }
            };
        }

        static Button ScreenButton(GameObject screen, string name)
        {
            return screen.transform.Find(name).GetComponent<Button>();
        }

        // A horizontal scroll view of pages with its scroll bar, snapped page by page.
        static ScrollSnap RoomsScrollView(Transform parent, int pages)
        {
            GameObject view = Inspector.Child(parent, "ScrollView");
            ScrollRect rect = view.AddComponent<ScrollRect>();
            rect.content = Inspector.Child(view.transform, "Content").GetComponent<RectTransform>();
            for (int i = 1; i <= pages; i++)
            {
                Inspector.Child(rect.content, "Page" + i);
            }
            rect.horizontalScrollbar = Inspector.Child(view.transform, "Scrollbar").AddComponent<Scrollbar>();
            return view.AddComponent<ScrollSnap>();
        }
    }
}
