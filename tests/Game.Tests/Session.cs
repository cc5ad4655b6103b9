// One run of the game as the example starts it, on its own PlayerPrefs file, its output kept.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Session
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly string Prefs;
        readonly Example.Game mGame;

        public Session(string prefs = null)
        {
            // Without a given path, each session gets a fresh temp file named by a hyphen-free
            // GUID, so saved prefs carry over between sessions only when a test passes the same
            // path again.
            Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "beerpong-" + Guid.NewGuid().ToString("N") + ".prefs");
            mGame = new Example.Game(Output, Prefs);
            mGame.Launch();
        }

        /// <summary>
        /// Runs each command in order on the same game and returns this session, so calls chain as
        /// in new Session().Do(...).
        /// </summary>
        public Session Do(params string[] commands)
        {
            foreach (string line in commands)
            {
                mGame.Run(line);
            }
            return this;
        }

        /// <summary>
        /// Static, so it reads the singleton's current profile whichever session created it.
        /// </summary>
        public static Profile Profile { get { return PlayerProfilerHandler.Instance._playerProfile; } }

        public static bool IsOpen(string screen)
        {
            foreach (GUIItemsManager s in Example.Game.OpenScreens())
            {
                if (s.name == screen) return true;
            }
            return false;
        }
    }
}
