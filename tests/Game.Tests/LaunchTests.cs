/*
 * Starts from launch: a first Session opens the main menu scene with a new 2500-coin profile and
 * logs a sign-in that returns false. Escape on the main menu quits and writes the profile into the
 * prefs file, which a second Session reads back.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void LaunchSignsInAndOpensTheMainMenuWithANewProfile()
        {
            Session s = new Session().Do("wait 1");

            Assert.Equal("MainMenuScene", Host.LoadedScene);
            Assert.True(Session.IsOpen("MainMenu"));
            Assert.Equal(2500, Session.Profile.coins);
            Assert.Contains("SignIn \"\" -> false", s.Output.ToString());
        }

        [Fact]
        public void BackOnTheMainMenuQuitsSavesAndTheNextLaunchReadsTheProfileBack()
        {
            Session first = new Session().Do("wait 1");
            Session.Profile.coins = 1234;
            string name = Session.Profile.Name;
            // The coins changed just before Escape must be what the next launch reads, so quitting
            // has to save the profile.
            first.Do("key Escape");

            Assert.True(Host.HasQuit);
            Assert.Contains("PlayerProfile", File.ReadAllText(first.Prefs));
            new Session(first.Prefs).Do("wait 1");
            Assert.Equal(1234, Session.Profile.coins);
            Assert.Equal(name, Session.Profile.Name);
        }
    }
}
