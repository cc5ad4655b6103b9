// The 3D side of the menu scene, shared by quick play and the matches, and the arcade screens'
// inspector values. The player stands at the near end (z about -11.5) and throws down the table
// (+z): the camera, the touch plane the swipes land on, the hand and the ball at the near end; the
// player's rack (PatternGeneratior._Petterns[0], the arcade rack) at the far end, turned to face
// the player; the AI's throw point at the far end. Cups are "Cup0".."Cup9", each with a trigger
// child "Sphere" whose centre is 0.1 above the table, where InputControl looks for them.
using System.Collections.Generic;
using ir.alsavia.lib.Unity.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        const float TableTop = 1.8f;
        static readonly Vector3 FlickPos = new Vector3(-0.03f, 2.45f, -10.9f);
        static readonly Vector3 AIFlickPos = new Vector3(-0.03f, 2.45f, -7.1f);
        static readonly Vector3 RackPos = new Vector3(-0.038f, TableTop + 0.015f, -7.826f);

        // A rack of 10 in a triangle, 4-3-2-1 with the single cup towards the thrower (local -z
        // once turned), and the formations of a re-rack.
        static readonly Vector3[] sTen = Rows(0.13f, 1, 2, 3, 4);
        static readonly Vector3[] sSix = Rows(0.0866f, 1, 2, 3);
        static readonly Vector3[] sFour = Rows(0.0866f, 1, 2, 1);
        static readonly Vector3[] sThree = Rows(0.0433f, 1, 2);
        static readonly Vector3[] sTwo = Rows(0.0433f, 1, 1);

        static partial void ArcadeSetup(GameManager manager)
        {
            Camera camera = (Camera)Inspector.Scene[typeof(Camera)];
            camera.transform.position = new Vector3(-0.03f, 2.96f, -11.49f);
            camera.transform.eulerAngles = new Vector3(20f, 0f, 0f);

            GameObject table = new GameObject("Table");
            table.transform.position = new Vector3(0f, TableTop, -9f);
            BoxCollider top = Inspector.Child(table.transform, "TableCollider", typeof(BoxCollider)).GetComponent<BoxCollider>();
            top.size = new Vector3(1.2f, 0.1f, 3f);
            top.center = new Vector3(0f, -0.05f, 0f);

            InputControl input = Inspector.Add<InputControl>(new GameObject("InputControl"));
            input.UserCam = camera;
            input._TableRef = table.transform;
            input._tFlickObject = Point(input, "FlickObject", FlickPos);
            input._tAIFlickObj = Point(input, "AIFlickObject", AIFlickPos);
            input._tTargetPos = Point(input, "TargetPos", RackPos + new Vector3(0f, 0.085f, 0f));
            input._TopCamera = Point(input, "TopCamera", new Vector3(-0.03f, 3.4f, -8.4f));
            input._TopCamera.eulerAngles = new Vector3(80f, 0f, 0f);
            input._HandRef = Point(input, "Hand", FlickPos);
            input._HandRef.gameObject.AddComponent<MeshRenderer>();
            input._PlayerBall = Ball();
            input._ControlPlaneLayer = 1 << 8;
            input._ControlPlaneScale = new Vector3(3f, 3f, 1f);
            input._FlickSensitiviey = input._NormalSensitivity = 2f;
            input._fMaxFlickCutOffLim = input._fMaxNorCutOffLim = 0.5f;
            input._fMinFlickCutOffLim = input._fMinNorCutOffLim = 0.05f;
            input._DirCorrectionFactorFlick = input._DirCorrectionFactorNormal = 0.5f;
            input._CorrectionFactor = 0.5f;

            PatternGeneratior racks = (PatternGeneratior)Inspector.Scene[typeof(PatternGeneratior)];
            racks._Petterns = new[] { Rack() };
            racks._CupsCount = new[] { 10 };
            manager._fControlActivateTimer = 1.25f;

            EnvironmentSelectionHandler rooms = (EnvironmentSelectionHandler)Inspector.Scene[typeof(EnvironmentSelectionHandler)];
            rooms._Environments = new[] { Room("Environment0"), Room("Environment1") };

            PowerUpsHandler powerUps = (PowerUpsHandler)Inspector.Scene[typeof(PowerUpsHandler)];
            powerUps._GoPowerUpObj = Host.CreatePrefab("PowerUpBottle");
            powerUps._GoPowerUpObj.AddComponent<MeshRenderer>();
            powerUps._TimeBonusPopup = BonusPopup("TimeBonusPopup", true);
            powerUps._BeerMedicinePopup = BonusPopup("BeerMedicinePopup", false);

            // The bounce countdown: child 0 the seconds, child 2 the shrinking bar.
            GameObject countDown = Host.CreatePrefab("BounceCountDown");
            Inspector.Child(countDown.transform, "Seconds", typeof(Text));
            Inspector.Child(countDown.transform, "Frame");
            Inspector.Child(countDown.transform, "Bar", typeof(Image));
            ((BouncyShotActionsHandler)Inspector.Scene[typeof(BouncyShotActionsHandler)])._CountDownText = countDown;

            Screens.Setup["QuickPlayGameplay"] = QuickPlayScreen;
            Screens.Setup["TutorialGameplay"] = TutorialScreen;
            Screens.Setup["ReviveOutOfTimeScreen"] = root =>
            {
                ReviveUIManager revive = root.AddComponent<ReviveUIManager>();
                Set(revive, "mBonusTimeForVideoAds", 10);
                Set(revive, "mBonusTimeForCoins", 10);
                Set(revive, "mCostForBonusCoins", 100);
                Set(revive, "mCountDownTime", 10);
            };
            Screens.Setup["QuickPlayGameOver"] = QuickPlayGameOverButtons;
            Screens.Setup["OutOfResuffleScreen"] = root => Set(root.AddComponent<OutOfResuffleUIManager>(), "mCostForExtraSuffle", 100);
        }

        static Vector3[] Rows(float front, params int[] rows)
        {
            List<Vector3> cups = new List<Vector3>();
            for (int r = 0; r < rows.Length; r++)
            {
                for (int i = 0; i < rows[r]; i++)
                {
                    cups.Add(new Vector3((i - (rows[r] - 1) * 0.5f) * 0.1f, 0f, front - r * 0.0866f));
                }
            }
            return cups.ToArray();
        }

        static Transform Point(Component owner, string name, Vector3 position)
        {
            Transform t = Inspector.Child(owner.transform, name).transform;
            t.position = position;
            return t;
        }

        // The ball as InputControl makes it: held still in the hand until FlickObject throws it.
        static GameObject Ball()
        {
            GameObject ball = Host.CreatePrefab("Ball");
            ball.transform.position = FlickPos;
            Rigidbody body = ball.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            ball.AddComponent<SphereCollider>().radius = 0.02f;
            ball.AddComponent<MeshRenderer>();
            GameObject trail = Inspector.Child(ball.transform, "Trail");
            trail.SetActive(false);
            ball.AddComponent<PongBallHandler>()._TrailRenderrer = trail;
            return ball;
        }

        static GameObject Cup(Transform rack, string name, Vector3 local)
        {
            GameObject cup = Inspector.Child(rack, name);
            cup.transform.localPosition = local;
            Sphere(cup);
            return cup;
        }

        static void Sphere(GameObject cup)
        {
            SphereCollider sphere = Inspector.Child(cup.transform, "Sphere", typeof(SphereCollider)).GetComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 0.035f;
            sphere.transform.localPosition = new Vector3(0f, 0.085f, 0f);
        }

        static GameObject Rack()
        {
            GameObject rack = Host.CreatePrefab("Rack");
            rack.transform.position = RackPos;
            rack.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            List<GameObject> cups = new List<GameObject>();
            for (int i = 0; i < sTen.Length; i++)
            {
                cups.Add(Cup(rack.transform, "Cup" + i, sTen[i]));
                cups[i].AddComponent<CupFinder>()._CupID = i;
            }
            PatternRearrangeController rearrange = rack.AddComponent<PatternRearrangeController>();
            rearrange._Cups = cups;
            rearrange._SixCupFormations = sSix;
            rearrange._FourCupFormations = sFour;
            rearrange._ThreeCupsFormations = sThree;
            rearrange._TwoCupsFormations = sTwo;
            return rack;
        }

        static GameObject Room(string name)
        {
            GameObject room = Host.CreatePrefab(name);
            GameObject top = Inspector.Child(room.transform, "Table", typeof(MeshRenderer));
            Set(room.AddComponent<Environment>(), "_Table", top.transform);
            return room;
        }

        // "+5" or "-10%": flies 0.3 up, then adds the seconds or lowers shake and beer.
        static GameObject BonusPopup(string name, bool time)
        {
            GameObject popup = Host.CreatePrefab(name);
            TimeBonusPopup bonus = popup.AddComponent<TimeBonusPopup>();
            bonus._Text = popup.AddComponent<GUIText>();
            bonus._EndPos = new Vector3(0f, 0.3f, 0f);
            bonus.isTimePowerup = time;
            return popup;
        }

        // A 30 s round, 10 s of fire mode; the beer meter on the screen fills the bar the power-ups
        // read; the re-rack and pause buttons are the screen's own.
        static void QuickPlayScreen(GameObject root)
        {
            Image bar = Inspector.Child(root.transform, "BeerProgressBar", typeof(Image)).GetComponent<Image>();
            BeerMeterController meter = BeerMeter(root);
            meter._P1BeerProgressBar = meter._ArcadeBeerProgresBar = bar;
            QuickPlayUIManager quickPlay = root.AddComponent<QuickPlayUIManager>();
            Set(quickPlay, "_fTargetTime", 30f);
            Set(quickPlay, "mFireModeTime", 10f);
            Set(quickPlay, "_BeerProgressBar", bar);
            Set(quickPlay, "_ScoreText", AnimatedText(root, "_ScoreText"));
            Set(quickPlay, "mScoreMultiplierText", AnimatedText(root, "mScoreMultiplierText"));
            Set(quickPlay, "_RearrangeCupsButton", ScreenButton(root, "RearrangeBut"));
            Set(quickPlay, "_PauseButton", ScreenButton(root, "PauseBut"));
        }

        // The end buttons that LayoutScript picks by scene mode: the tournament's own retry button,
        // a second "RestartBut", or home, restart and share.
        static void QuickPlayGameOverButtons(GameObject root)
        {
            LayoutScript layout = root.AddComponent<LayoutScript>();
            layout.HomeButton = root.transform.Find("HomeBut").gameObject;
            layout.Restart = root.transform.Find("RestartBut").gameObject;
            layout.GameCenter = root.transform.Find("GameCenterBut").gameObject;
            layout.ShareButton = root.transform.Find("ShareBut").gameObject;
            layout.NewRetry = Inspector.Child(root.transform, "RestartBut", typeof(Image), typeof(Button), typeof(GUIItemButton));
        }

        static Text AnimatedText(GameObject root, string name)
        {
            GameObject text = Inspector.Child(root.transform, name, typeof(Text));
            text.AddComponent<AnimationWithCurves_UI>()._SelfStart = false;
            return text.GetComponent<Text>();
        }

        // A practice cup in front, one at the back, then one at each edge.
        static void TutorialScreen(GameObject root)
        {
            TutorialGamePlayUIManager tutorial = root.AddComponent<TutorialGamePlayUIManager>();
            tutorial.Cup = Host.CreatePrefab("Cup");
            Sphere(tutorial.Cup);
            Set(tutorial, "Positions", new[] { new Vector3(-0.03f, TableTop, -9.3f), new Vector3(-0.03f, TableTop, -7.9f),
                new Vector3(-0.4f, TableTop, -8.6f), new Vector3(0.35f, TableTop, -8.6f) });
            foreach (string hand in new[] { "StrightSwipe", "leftSwipe", "rightSwipe" })
            {
                Set(tutorial, hand, Inspector.Child(root.transform, hand, typeof(Image)));
            }
            Set(tutorial, "_RearrangeCupsButton", root.transform.Find("RearrangeBut").gameObject);
        }
    }
}
