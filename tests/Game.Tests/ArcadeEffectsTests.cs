using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArcadeEffectsTests
    {
        const string Miss = "swipe 540 220 540 1020";

        static Session Round()
        {
            return new Session().Do("wait 1", "tap QuickPlayBut", "wait 0.5", "tap ContinueBut", "wait 7");
        }

        // The beer camera's maximum is scaled to the screen's shape once (0.8 x 0.5625 / 0.75): the
        // round after a restart fills the meter as far as the first round did.
        [Fact]
        public void TheBeerCameraFillsAsFarInTheRoundAfterARestart()
        {
            Session s = Round().Do(Miss, "wait 5");
            Camera beer = UIHandler.Instance._ArcadeBeerParticleCameraRef.GetComponent<Camera>();
            float first = beer.rect.height;

            s.Do("wait 35", "tap CloseButton", "wait 1", "tap RestartBut", "wait 7", Miss, "wait 5");

            Assert.Equal(0.06f, first, 4);
            Assert.Equal(first, beer.rect.height, 4);
            Assert.Equal(0.6f, UIHandler.Instance._ArcadeBeerParticleCameraRef.mMaxRectHeight, 4);
            Assert.Equal(0, Host.ErrorCount);
        }

        // The hand is still when the round starts; a miss sets it shaking.
        [Fact]
        public void AMissSetsTheHandShaking()
        {
            Session s = Round().Do(Miss, "wait 2.5");
            Transform hand = GameManager._instance._HandShakeRef.transform;
            HashSet<float> xs = new HashSet<float>();
            for (int i = 0; i < 5; i++)
            {
                s.Do("wait 0.2");
                xs.Add(hand.localPosition.x);
            }
            Assert.True(xs.Count > 1);
        }

        // The hand shakes sideways about its own place under its parent.
        [Fact]
        public void TheHandShakesAboutItsPlace()
        {
            Host.Reset();
            Transform arm = new GameObject("Arm").transform;
            arm.position = new Vector3(5f, 0f, 0f);
            Transform hand = new GameObject("Hand").transform;
            hand.parent = arm;
            hand.localPosition = new Vector3(1f, 2f, 3f);
            HandShakingEffect shake = hand.gameObject.AddComponent<HandShakingEffect>();
            shake._bIsStartShake = true;
            shake.ShakingSpeed = 2.5f;

            Host.Run(1f);

            Assert.InRange(hand.localPosition.x, 0.85f, 1.15f);
            Assert.Equal(2f, hand.localPosition.y);
            Assert.Equal(3f, hand.localPosition.z);
        }
    }
}
