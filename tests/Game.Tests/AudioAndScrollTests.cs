/*
 * Covers background music switching, pausing and resuming audio sources, and the scroll views of
 * the room screens. The first four tests start a Session so the scene's SoundManager, MusicBox and
 * menus exist. The last builds bare ScrollRect hierarchies, attaches the snap components and runs
 * frames with Host.Run, calling Host.Reset between its two cases.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    public class AudioAndScrollTests
    {
        /// <summary>
        /// GameObject.Find only sees active objects, so this is called after the rooms screen has
        /// opened.
        /// </summary>
        static Scrollbar RoomsScrollbar()
        {
            return GameObject.Find("ScrollView").GetComponent<ScrollRect>().horizontalScrollbar;
        }

        // ---- music and effects, on the scene's sound boxes ----

        [Fact]
        public void MusicChangedDuringAFadeOrWhileMutedEndsOnTheLastTrackAsked()
        {
            new Session().Do("wait 3");
            MusicPlayer music = GameObject.Find("MusicBox").GetComponent<MusicPlayer>();
            AudioSource source = music.GetComponent<AudioSource>();

            // Back to the menu's track while the game's track is still fading in.
            SoundManager.Instance.PlayBGMusic("GamePlay");
            // Two seconds into the GamePlay track the menu track is asked for while the first is
            // still fading in; after 5 s more the source must play MainMenu at volume 1.
            Host.Run(2f);
            SoundManager.Instance.PlayBGMusic("MainMenu");
            Host.Run(5f);
            Assert.Equal("MainMenu", source.clip.name);
            Assert.Equal(1f, source.volume);

            // Asked for while muted, then asked for again once unmuted.
            music.ToggleMusic();
            // This request arrives while music is off; the repeat after unmuting, given 4 s, must
            // leave GamePlay playing.
            SoundManager.Instance.PlayBGMusic("GamePlay");
            Host.Run(1f);
            music.ToggleMusic();
            SoundManager.Instance.PlayBGMusic("GamePlay");
            Host.Run(4f);
            Assert.Equal("GamePlay", source.clip.name);
            Assert.True(source.isPlaying);
        }

        [Fact]
        public void GamePauseAndResumeKeepEachAudioSourcesOwnTime()
        {
            new Session().Do("wait 1");
            AudioSource music = GameObject.Find("MusicBox").GetComponent<AudioSource>();
            AudioSource radio = new GameObject("Radio", typeof(AudioSource)).GetComponent<AudioSource>();
            // Different times on the scene's music and on a new source show whether resume keeps
            // each source's own position rather than resetting it or sharing one value.
            music.time = 12f;
            radio.time = 5f;

            // Pause and resume run back to back with no frame between, so any time lost or swapped
            // shows at once.
            SoundManager.Instance.GamePaused();
            SoundManager.Instance.GameResumed();
            Assert.Equal(12f, music.time);
            Assert.Equal(5f, radio.time);
        }

        // ---- the rooms' scroll views and the camera's viewport ----

        [Fact]
        public void ChallengesPlayButtonPlaysThePageTheArrowsScrolledTo()
        {
            // RightArrowBut moves the challenges view to its second page before PlayButton is
            // tapped.
            new Session().Do("wait 1", "tap PlayWinCashBut", "wait 1", "tap RightArrowBut", "wait 1", "tap PlayButton", "wait 1");

            // The second AI is still locked: its page, not the first, is the one played.
            Assert.True(Session.IsOpen("OpponentLocked"));
            Assert.False(Session.IsOpen("MatchDetailsScreen"));
        }

        [Fact]
        public void OneOnOneRoomsStartOnTheFirstPageWhenNoRoomIsAffordable()
        {
            Session s = new Session().Do("wait 1");
            // A player past the 1-on-1 tutorial, with too few coins for any room.
            Session.Profile.OnlineTutorialStatus = false;
            Session.Profile.coins = 50;
            s.Do("tap Play1On1But", "wait 1", "tap RightArrowBut", "wait 1");

            // With no affordable room the view starts on the first page; one right-arrow step then
            // leaves the scrollbar at 1/9.
            Assert.Equal(1f / 9f, RoomsScrollbar().value, 4);
        }

        [Fact]
        public void ScrollViewsOfOnePageStayAtTheirStart()
        {
            new Session().Do("wait 1");
            GameObject view = new GameObject("OnePage", typeof(RectTransform));
            ScrollRect rect = view.AddComponent<ScrollRect>();
            rect.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            rect.content.SetParent(view.transform, false);
            new GameObject("Page1", typeof(RectTransform)).transform.SetParent(rect.content, false);
            rect.horizontalScrollbar = new GameObject("Scrollbar").AddComponent<Scrollbar>();
            view.AddComponent<ScrollSnap>();
            Host.Run(0.5f);
            // With a single page under Content the snap must leave the scrollbar at 0 rather than
            // move it.
            Assert.Equal(0f, rect.horizontalScrollbar.value);
            Assert.Equal(0, Host.ErrorCount);

            Host.Reset();
            view = new GameObject("Tabs", typeof(RectTransform));
            rect = view.AddComponent<ScrollRect>();
            rect.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            rect.content.SetParent(view.transform, false);
            new GameObject("Tab1", typeof(RectTransform)).transform.SetParent(rect.content, false);
            view.AddComponent<HorizontalScrollSnap>();
            Host.Run(0.5f);
            // With a single tab, the content's x must still be a number after half a second, not
            // NaN.
            Assert.False(float.IsNaN(rect.content.localPosition.x));
        }
    }
}
