using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorriRo.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelDataTests
    {
        // The tiles AGSegmentManager queues for so many segments, with the run in that state.
        static List<AVTile> Queue(enCellSubTheme theme, float speed, bool gliding, int segments)
        {
            GameData.CurrentSubTheme = theme;
            GameData.PlayerSpawnSpeed = speed;
            GameData.SpawnFlightTiles = gliding;
            GameData.TileSpawnList.Clear();
            AGSegmentManager.AddSegments(segments);
            return new List<AVTile>(GameData.TileSpawnList);
        }

        [Fact]
        public void TheShippedLevelDataGivesEachRunStateItsOwnTiles()
        {
            PlayerLoop.Reset();
            new GameObject("AVSegmentLoader").AddComponent<AVSegmentLoader>();
            AVTileLoader.Load("ServerData_tiles");
            AVSegmentLoader.Load("ServerData_segments");
            try
            {
                Assert.All(AVTileLoader.tileList().Values, tile =>
                {
                    Assert.NotNull(tile.CoinLocations);
                    Assert.NotNull(tile.CoinCurves);
                    Assert.NotNull(tile.Powerups);
                    Assert.NotNull(tile.Obstacles);
                });

                List<AVTile> tutorial = Queue(enCellSubTheme.Tutorial, 0.45f, false, 1);
                Assert.All(tutorial, tile => Assert.StartsWith("Tutorial ", tile.Name));
                Assert.Equal(enCellType.TutorialEnd, tutorial.Last().Type);

                Assert.All(Queue(enCellSubTheme.City, 0.45f, false, 10), tile => Assert.Equal("City Easy", tile.Segment));
                List<string> fast = Queue(enCellSubTheme.City, 0.8f, false, 40).Select(tile => tile.Segment).Distinct().ToList();
                Assert.Equal(new[] { "City Easy", "City Hard" }, fast.OrderBy(s => s));

                Assert.All(Queue(enCellSubTheme.City, 0.45f, true, 3), tile => Assert.Equal("Glider Coins", tile.Name));
            }
            finally
            {
                Queue(enCellSubTheme.City, GameConstants.MinSpeed, false, 0); // back to a fresh run's state
            }
        }

        [Fact]
        public void ATileTheEditorSavesForATestPlayLoadsWithItsObstacleCoinsAndPowerup()
        {
            RETileData data = new RETileData { Name = "Round Trip", Type = enCellType.Run };
            data.CreateNewObstacle();
            data.CreateNewCoinSet();
            data.CreateNewPowerup();
            data.Obstacles[0].ObsType = AGObstacleType.BENDY_BUS;
            data.Obstacles[0].StartPosition = new Vector3(-2.5f, 0f, 12.25f);
            data.CoinSetData[0].Position = new Vector3(2.5f, 0.5f, 4f);
            data.CoinSetData[0].Curved = true;
            data.Powerups[0].PowType = PowerUpType.Magnet;
            data.Powerups[0].Position = new Vector3(0f, 1f, 20.5f);
            data.Powerups[0].SpawnChance = 0.35f;
            AVFile.WriteAllText("tempeditorfile_tiles.json", "{\"Version\":1,\"Tiles\":[" + data.ConstructJSONString() + "]}");
            REMain.IsInTestingMode = true;
            try
            {
                AVTileLoader.Load("ServerData_tiles");
                AVTile tile = AVTileLoader.tileList()["Round Trip"];

                Assert.Equal(AGObstacleType.BENDY_BUS, tile.Obstacles.Single().Type);
                Assert.Equal(data.Obstacles[0].StartPosition, tile.Obstacles[0].PositionNodes[0]);
                Assert.Equal(data.CoinSetData[0].CoinPositions, tile.CoinLocations);
                AVPowerupDefinition powerup = tile.Powerups.Single();
                Assert.Equal(PowerUpType.Magnet, powerup.Type);
                Assert.Equal(data.Powerups[0].Position, powerup.Position);
                Assert.Equal(0.35f, powerup.Chance);
            }
            finally
            {
                REMain.IsInTestingMode = false;
                File.Delete(Path.Combine(Path.GetDirectoryName(Application.dataPath), "tempeditorfile_tiles.json"));
            }
        }
    }
}
