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
            FreshProgress();
            Session session = new Session();
            session.Start(scene);
            return session;
        }

        public static void FreshProgress() {
            string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PROGRAM_PREFS_DIR", prefs);
            PlayerPrefs.Reload();
        }

        // Until scene "main" is in the build: its pool, clouds and character manager on their own, as the game scene holds them.
        public static void Objects() {
            FreshProgress();
            PlayerLoop.Reset();
            new GameObject("PoolingManager").AddComponent<PoolingManager>();
            new GameObject("Clouds").AddComponent<Clouds>().CloudObjects = new[] { Prefab("Cloud") };
            new GameObject("BMXCharaceBikeManager").AddComponent<BMXCharaceBikeManager>();
        }

        public static GameObject Prefab(string name) { return (GameObject)Blanks.Asset(typeof(GameObject), name); }
    }
}
