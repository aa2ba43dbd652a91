/*
 * Drives the level editor scene through a Host session. The first test checks that the editor
 * downloads every tile and segment file in the store named by PROGRAM_LEVEL_STORE, adds nothing
 * twice on a second load, and drops a deleted segment from workspace and scene. The second saves a
 * test segment, plays it in the main scene at the editor's chosen speed and returns with Shift+P.
 * The third stores a malformed entry and checks it is logged as an exception while other segments
 * still load.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The level editor's jobs, from its scene.
    public class EditorTests
    {
        [Fact]
        public void TheEditorFetchesEveryTileThenEverySegmentAndOffersTheSpeedAndPlay()
        {
            Session session = Play.Start("Editor");
            session.Frames(1);
            // After one frame the fetch is still under way, so the gui shows the downloading
            // label.
            Assert.Contains("gui: Downloading", session.Screen());
            // Two more frames let the fetch finish, after which the loaded counts must match the
            // files on disk one for one.
            session.Frames(2);
            string store = System.Environment.GetEnvironmentVariable("PROGRAM_LEVEL_STORE");
            Assert.Equal(Directory.GetFiles(Path.Combine(store, "tiles")).Length, REMain.Instance.GetMasterTileList().Count);
            Assert.Equal(Directory.GetFiles(Path.Combine(store, "segments")).Length, REMain.Instance.GetMasterSegmentList().Count);
            // A known segment must arrive with all its tiles, 8 for Tutorial.
            Assert.Equal(8, REMain.Instance.GetMasterSegmentList().Find(s => s.Name == "Tutorial").m_Tiles.Count);
            string screen = session.Screen();
            Assert.Contains("gui: Speed: Incrementing", screen);
            Assert.Contains("gui: [Play! ", screen);

            // Downloading again adds no segment twice.
            REDataStore.Instance.Load();
            session.Frames(2);
            Assert.Equal(Directory.GetFiles(Path.Combine(store, "segments")).Length, REMain.Instance.GetMasterSegmentList().Count);

            // A segment deleted from the store leaves the workspace and the scene.
            RESegmentInstance tutorial = REMain.Instance.GetMasterSegmentList().Find(s => s.Name == "Tutorial");
            REMain.Instance.AddToWorkspace(tutorial);
            // Kept before the delete so the test can check this object afterwards.
            GameObject shown = tutorial.RenderParent;
            REDataStore.Instance.Delete("Tutorial", false);
            session.Frames(1);
            Assert.Empty(REMain.Instance.m_WorkspaceSegments);
            // Compared with == so Unity's object equality applies, where a destroyed GameObject
            // equals null though the reference is still held.
            Assert.True(shown == null);
        }

        [Fact]
        public void PlaySavesTheTestFilesAndRunsTheirTestSegmentAtTheChosenSpeedThenShiftPComesBack()
        {
            Play.FreshProgress();
            // A segment marked ShouldTest whose single tile is City Coins; the test play is
            // expected to load it alone.
            REDataStore.Instance.Add("Coins Only", "{\"Name\":\"Coins Only\",\"ShouldTest\":\"True\",\"EditorDev\":\"False\",\"MaxPolyCount\":\"0\",\"location\":\"City\",\"Tiles\":[\"City Coins\"],\"MinSpawnDistance\":\"0\",\"MaxSpawnDistance\":\"0\",\"TimeUntilNextAllowed\":\"0\"}", false);
            Session session = Play.Launch("Editor");
            // Holding Period for one second before Play is what should leave TestingSpeed above
            // 0.5, as asserted further down.
            session.Run("hold Period 1");
            session.Run("gui Play");
            session.Wait(1);
            Assert.Equal("main", PlayerLoop.LoadedLevel);
            // The saved tile file lies in the parent folder of Application.dataPath.
            Assert.True(REMain.IsInTestingMode && File.Exists(Path.Combine(Application.dataPath, "..", "tempeditorfile_tiles.json")));
            Assert.Equal("Coins Only", Assert.Single(AGSegmentManager.CitySegments).Name);

            session.Wait(7);
            session.Run("click TapToPlay");
            session.Wait(8);
            Assert.Equal("City Coins", GameData.PlayerCurrentCell.TileDefinition.Name);
            // The run goes at the editor's chosen testing speed, not the game's own starting
            // speed.
            Assert.Equal(REMain.TestingSpeed, GameData.PlayerRunSpeed);
            Assert.True(REMain.TestingSpeed > 0.5f);

            session.Run("shift+P");
            session.Wait(1);
            Assert.Equal("Editor", PlayerLoop.LoadedLevel);
            Assert.False(REMain.IsInTestingMode);

            // Shift+P also pressed P, which paused the run: the next test play still runs.
            session.Run("gui Play");
            session.Wait(7);
            session.Run("click TapToPlay");
            session.Wait(2);
            // A score above zero shows the second test run was moving rather than left paused.
            Assert.True(GameData.ScoreThisRun > 0);
        }

        [Fact]
        public void ABrokenEntryInTheStoreIsKeptInTheLogAndTheRestStillComes()
        {
            Play.FreshProgress();
            // The JSON stops in the middle of an object, so parsing this entry fails.
            REDataStore.Instance.Add("Broken", "{\"Name\":\"Broken\",\"Obstacles\":[{\"type\"", true);
            Session session = Play.Launch("Editor");
            session.Frames(3);
            // The failure is kept in REMain.DebugLogs as an exception instead of stopping the rest
            // of the load.
            Assert.Contains(REMain.DebugLogs, log => log.LType == LogType.Exception);
            Assert.Contains(REMain.Instance.GetMasterSegmentList(), s => s.Name == "Tutorial");
        }
    }
}
