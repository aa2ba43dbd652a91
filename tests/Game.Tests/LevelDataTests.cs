/*
 * Loads the shipped tile and segment data and checks which tiles AGSegmentManager queues for a
 * tutorial run, slow and fast city runs and gliding. It then builds a tile with the editor's
 * RETileData, writes it as the test-play file, and checks AVTileLoader loads its duplicated
 * obstacle and powerup and all its coins in order. Both tests change static game or editor state
 * and put it back in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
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
            // Cleared first so the returned list holds only what this one call queued.
            GameData.TileSpawnList.Clear();
            AGSegmentManager.AddSegments(segments);
            // A copy, so a later clear of TileSpawnList does not empty what the caller is
            // checking.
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
                // Every shipped tile must carry all four lists, none of them null.
                Assert.All(AVTileLoader.tileList().Values, tile =>
                {
                    Assert.NotNull(tile.CoinLocations);
                    Assert.NotNull(tile.CoinCurves);
                    Assert.NotNull(tile.Powerups);
                    Assert.NotNull(tile.Obstacles);
                });

                // One tutorial segment: every tile is a tutorial tile and the last is of type
                // TutorialEnd.
                List<AVTile> tutorial = Queue(enCellSubTheme.Tutorial, 0.45f, false, 1);
                Assert.All(tutorial, tile => Assert.StartsWith("Tutorial ", tile.Name));
                Assert.Equal(enCellType.TutorialEnd, tutorial.Last().Type);

                // At speed 0.45 all ten segments come from City Easy; at 0.8, over 40 segments,
                // City Easy and City Hard both appear and no other.
                Assert.All(Queue(enCellSubTheme.City, 0.45f, false, 10), tile => Assert.Equal("City Easy", tile.Segment));
                List<string> fast = Queue(enCellSubTheme.City, 0.8f, false, 40).Select(tile => tile.Segment).Distinct().ToList();
                // Sorted before comparing, since the order segments are picked in is not fixed.
                Assert.Equal(new[] { "City Easy", "City Hard" }, fast.OrderBy(s => s));

                // With SpawnFlightTiles set, only Glider Coins tiles are queued.
                Assert.All(Queue(enCellSubTheme.City, 0.45f, true, 3), tile => Assert.Equal("Glider Coins", tile.Name));
            }
            finally
            {
                // Zero segments queues nothing but sets the city theme, MinSpeed and no flight,
                // and clears the list.
                Queue(enCellSubTheme.City, GameConstants.MinSpeed, false, 0); // back to a fresh run's state
            }
        }

        [Fact]
        public void ATileTheEditorSavesForATestPlayLoadsWithItsObstacleCoinsAndPowerup()
        {
            // Saved so the finally block can restore the setting for other tests.
            int perSpawn = RESettings.CoinNumberPerSpawn;
            RESettings.CoinNumberPerSpawn = 8; // the editor's coin settings, for this session only
            RETileData data = new RETileData { Name = "Round Trip", Type = enCellType.Run };
            // One obstacle, two coin sets, one lone coin and one powerup; the obstacle later gets
            // its own coin set too.
            data.CreateNewObstacle();
            data.CreateNewCoinSet();
            data.CreateNewCoinSet();
            data.CreateNewCoin();
            data.CreateNewPowerup();
            data.Obstacles[0].ObsType = AGObstacleType.BENDY_BUS;
            data.Obstacles[0].StartPosition = new Vector3(-2.5f, 0f, 12.25f);
            data.Obstacles[0].Scale = 1.5f;
            data.Obstacles[0].RotationSpeed = 2f;
            data.Obstacles[0].CreateNewCoinSet();
            data.CoinSetData[0].Position = new Vector3(2.5f, 0.5f, 4f);
            data.CoinSetData[0].Curved = true;
            data.CoinSetData[1].Position = new Vector3(-2.5f, 0.5f, 8f);
            // With 8 coins per spawn the offset is 1 - 8 = -7, leaving 8 - 7 = 1 coin in this set.
            data.CoinSetData[1].CoinNumOffset = 1 - RESettings.CoinNumberPerSpawn; // a set of one coin
            data.CoinData[0].Position = new Vector3(0f, 0.5f, 16f);
            data.Powerups[0].PowType = PowerUpType.Magnet;
            data.Powerups[0].Position = new Vector3(0f, 1f, 20.5f);
            data.Powerups[0].SpawnChance = 0.35f;
            data.Powerups[0].UseGlobalChance = true;
            // The duplicates give two obstacles and two powerups with equal settings, which the
            // loops below check one by one.
            data.DuplicateObstacle(data.Obstacles[0]);
            data.DuplicatePowerup(data.Powerups[0]);
            string json = data.ConstructJSONString();
            // Written as the test-play file; with IsInTestingMode set, loading ServerData_tiles is
            // expected to pick up this tile.
            AVFile.WriteAllText("tempeditorfile_tiles.json", "{\"Version\":1,\"Tiles\":[" + json + "]}");
            REMain.IsInTestingMode = true;
            try
            {
                AVTileLoader.Load("ServerData_tiles");
                AVTile tile = AVTileLoader.tileList()["Round Trip"];

                Assert.Equal(2, tile.Obstacles.Length);
                foreach (AGObstacleDefinition obstacle in tile.Obstacles)
                {
                    Assert.Equal(AGObstacleType.BENDY_BUS, obstacle.Type);
                    // An obstacle's first position node is its start position.
                    Assert.Equal(data.Obstacles[0].StartPosition, obstacle.PositionNodes[0]);
                    Assert.Equal(2f, obstacle.RotationSpeed);
                    Assert.Equal(data.Obstacles[0].CoinSetData[0].CoinPositions, obstacle.CoinLocations);
                }
                // Tile coins come in this order: the curved set's positions, then the one-coin set
                // at its own position, then the lone coin.
                Assert.Equal(data.CoinSetData[0].CoinPositions.Concat(new[] { data.CoinSetData[1].Position, data.CoinData[0].Position }), tile.CoinLocations);
                Assert.Equal(2, tile.Powerups.Length);
                foreach (AVPowerupDefinition powerup in tile.Powerups)
                {
                    Assert.Equal(PowerUpType.Magnet, powerup.Type);
                    Assert.Equal(data.Powerups[0].Position, powerup.Position);
                    Assert.Equal(0.35f, powerup.Chance);
                    Assert.True(powerup.UseGlobalChance);
                }

                // The editor reads the tile back in a later session, at the default coin settings.
                RESettings.CoinNumberPerSpawn = perSpawn;
                RETileData back = RETileData.CreateFromJSONNode(JSONNode.Parse(json));
                Assert.All(back.Obstacles, obstacle => Assert.Equal(1.5f, obstacle.Scale));
                Assert.Equal(data.CoinData[0].Position, Assert.Single(back.CoinData).Position);
                Assert.Equal(perSpawn, back.CoinSetData[1].CoinPositions.Length);
            }
            finally
            {
                RESettings.CoinNumberPerSpawn = perSpawn;
                REMain.IsInTestingMode = false;
                // Deleted from the parent of Application.dataPath, where the test-play file was
                // written.
                File.Delete(Path.Combine(Path.GetDirectoryName(Application.dataPath), "tempeditorfile_tiles.json"));
            }
        }
    }
}
