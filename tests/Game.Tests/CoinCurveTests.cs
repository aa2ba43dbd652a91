/*
 * Checks that CoinCurveGenerator places a jump's coins exactly where the editor's RECoinCurveData
 * preview puts them for the same start, speed, coin counts and jump type, with each coin marked
 * FromCurve. Three speed and least-count pairs are tried against all three jump types, and each
 * case gets a fresh cell so coins from one case never carry into the next.
 */
using System.Globalization;
using SimpleJSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoinCurveTests
    {
        [Fact]
        public void EachJumpsCoinsLieOnTheArcTheEditorPreviews()
        {
            Play.Start("main").Frames(1);
            GameCoinManager coins = GameCoinManager.GetInstance();
            Vector3 start = new Vector3(2.5f, 0.5f, 30f);

            // At no speed the arc holds one coin, or none with no least count.
            foreach ((float speed, int minCoins) in new[] { (0.6f, 6), (0f, 6), (0f, 0) })
            {
                foreach (CoinCurveGenerator.JumpType type in new[] { CoinCurveGenerator.JumpType.STANDARD, CoinCurveGenerator.JumpType.RAMP, CoinCurveGenerator.JumpType.SPRING })
                {
                    stCell cell = new stCell(Vector3.zero, enCellDir.North, enCellType.Run, null);
                    // The generator gets speed * 25 while the preview JSON gets the raw speed; 12
                    // is the most coins, matching MaxCoins in the preview.
                    CoinCurveGenerator.GenerateCurve(start, speed * 25, cell, coins, minCoins, 12, type, true, 1f);
                    // The speed is formatted with the invariant culture so a comma decimal
                    // separator cannot break the JSON values the preview parses.
                    RECoinCurveData preview = new RECoinCurveData(JSONNode.Parse(
                        "{\"Position\":\"2.5,0.5,30\",\"CurrentSpeed\":\"" + speed.ToString(CultureInfo.InvariantCulture) + "\",\"MinCoins\":\"" + minCoins + "\",\"MaxCoins\":\"12\",\"JumpType\":\"" + type + "\",\"FromCenter\":\"True\"}"));

                    Assert.Equal(preview.CoinPositions.Length, cell.m_Coins.Count);
                    for (int i = 0; i < cell.m_Coins.Count; i++)
                    {
                        // A tolerance of 0.001 allows for float rounding between the two
                        // computations of the same arc.
                        Assert.True((preview.CoinPositions[i] - cell.m_Coins[i].Position).magnitude < 0.001f, type + " coin " + i);
                        Assert.True(cell.m_Coins[i].FromCurve);
                    }
                }
            }
        }
    }
}
