using System;
using System.IO;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the game as the host does, each time with fresh progress in a folder of its own.
    public static class Play
    {
        // Before any test runs the game's code: the statics as a new process has them, recorded to be put back at each start.
        [ModuleInitializer]
        internal static void RecordStatics() { Statics.Restore(); }

        /// <summary>
        /// Fresh progress, then the scene: the start of every test that wants a new player.
        /// </summary>
        public static Session Start(string scene)
        {
            FreshProgress();
            return Launch(scene);
        }

        // The game as the player starts it again, with the progress kept so far; one seed, so a run goes the same way each time.
        public static Session Launch(string scene)
        {
            // Set before the session starts, so the game reads the fixed seed as it starts.
            Environment.SetEnvironmentVariable("PROGRAM_RANDOM_SEED", "1");
            Session session = new Session();
            session.Start(scene);
            return session;
        }

        // A player who has done the tutorial, on the main menu with its buttons in; with coins and gems to spend if given.
        public static Session Returning(int coins = 0, int gems = 0)
        {
            FreshProgress();
            PlayerData.CompletedTutorial = true;
            PlayerData.Coins = coins;
            PlayerData.Gems = gems;
            Session session = Launch("main");
            // Seven seconds lets the main menu's loading bar finish and its buttons come in.
            session.Wait(7);
            return session;
        }

        // The game started again after the player quits: the progress as its file kept it, on the main menu with its buttons in.
        public static Session Restart(Session session)
        {
            session.Run("quit");
            // Re-reads what the quit wrote, so the launch sees the saved progress and not values
            // held only in memory.
            PlayerPrefs.Reload();
            Session again = Launch("main");
            again.Wait(7);
            return again;
        }

        // A returning player's run on the given tiles of the level data, over and over.
        public static Session RunOn(params string[] tiles)
        {
            return RunOn(Returning(), tiles);
        }

        // The session's next run, from the main menu, on the given tiles.
        public static Session RunOn(Session session, params string[] tiles)
        {
            Track(tiles);
            session.Run("click TapToPlay");
            return session;
        }

        // The track ahead made of the given tiles only.
        public static void Track(params string[] tiles)
        {
            AGSegmentManager.AGSegment only = new AGSegmentManager.AGSegment { Name = "Test", MaxSpawnDistance = 0f };
            only.Definitions = System.Array.ConvertAll(tiles, t => AVTileLoader.tileList()[t]);
            AGSegmentManager.CitySegments = new[] { only };
            // Marked unsorted so the replaced segment list is not taken as already sorted.
            AGSegmentManager.HasSortedLists = false;
            // The cells already built came from the old segments; rebuilding them puts the given
            // tiles on the track ahead.
            csGranRun.Instance.RecreateCells();
        }

        // Fresh progress, and a level store of its own, in a new folder; the game's statics as at a start.
        public static void FreshProgress()
        {
            // Statics first, so the folder and reload below act on the game as a new process has
            // it.
            Statics.Restore();
            // A new folder per call, so no test reads progress another test left behind.
            string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PROGRAM_PREFS_DIR", prefs);
            Environment.SetEnvironmentVariable("PROGRAM_LEVEL_STORE", Path.Combine(prefs, "levelstore"));
            // Reloaded after the folder changes, so PlayerPrefs reads from the new, empty folder.
            PlayerPrefs.Reload();
        }
    }
}
