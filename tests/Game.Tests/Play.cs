using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
    // Starts the game as the host does, each time with fresh progress in a folder of its own.
    public static class Play {
        public static Session Start(string scene) {
            string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PROGRAM_PREFS_DIR", prefs);
            PlayerPrefs.Reload();
            Session session = new Session();
            session.Start(scene);
            return session;
        }
    }
}
