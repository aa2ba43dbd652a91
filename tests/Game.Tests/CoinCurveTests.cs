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

            foreach (CoinCurveGenerator.JumpType type in new[] { CoinCurveGenerator.JumpType.STANDARD, CoinCurveGenerator.JumpType.RAMP, CoinCurveGenerator.JumpType.SPRING })
            {
                stCell cell = new stCell(Vector3.zero, enCellDir.North, enCellType.Run, null);
                CoinCurveGenerator.GenerateCurve(start, 0.6f * 25, cell, coins, 6, 12, type, true, 1f);
                RECoinCurveData preview = new RECoinCurveData(JSONNode.Parse(
                    "{\"Position\":\"2.5,0.5,30\",\"CurrentSpeed\":\"0.6\",\"MinCoins\":\"6\",\"MaxCoins\":\"12\",\"JumpType\":\"" + type + "\",\"FromCenter\":\"True\"}"));

                Assert.Equal(preview.CoinPositions.Length, cell.m_Coins.Count);
                for (int i = 0; i < cell.m_Coins.Count; i++)
                {
                    Assert.True((preview.CoinPositions[i] - cell.m_Coins[i].Position).magnitude < 0.001f, type + " coin " + i);
                    Assert.True(cell.m_Coins[i].FromCurve);
                }
            }
        }
    }
}
