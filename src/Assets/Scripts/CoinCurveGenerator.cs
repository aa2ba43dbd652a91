using UnityEngine;

// Lays coins along the arc of a jump, as the level editor previews it (RECoinCurveData.UpdateCoinPositions).
public static class CoinCurveGenerator
{
    // In this order: the editor's dropdown casts its index.
    public enum JumpType
    {
        STANDARD,
        RAMP,
        SPRING
    }

    public static void GenerateCurve(Vector3 start, float jumpDist, stCell cell, GameCoinManager coinManager, int minCoins, int maxCoins, JumpType type, bool fromCenter, float boostMult)
    {
        // Faster runs lay more coins on the same arc.
        float speed = jumpDist / 25f;
        int coins = minCoins + (int)((maxCoins - minCoins) * (2.5f * (speed - 0.4f) + 0.1f));

        float midOffset = GameConstants.CoinCurveHeightJump;
        if (type == JumpType.RAMP)
        {
            jumpDist *= GameConstants.CoinCurveLengthRamp;
            midOffset = GameConstants.CoinCurveHeightRamp;
        }
        else if (type == JumpType.SPRING)
        {
            jumpDist *= GameConstants.CoinCurveLengthSpring;
            midOffset = GameConstants.CoinCurveHeightSpring;
        }

        if (fromCenter)
        {
            start -= Vector3.forward * (jumpDist / 2f);
        }

        Vector3[] points = new Vector3[4];
        points[0] = start;
        points[3] = start + new Vector3(0f, 0f, jumpDist);
        points[1] = Vector3.Lerp(points[0], points[3], 0.33f) + new Vector3(0f, midOffset, 0f);
        points[2] = Vector3.Lerp(points[0], points[3], 0.66f) + new Vector3(0f, midOffset, 0f);

        float step = coins > 1 ? 1.0f / (coins - 1) : 0f;
        for (int i = 0; i < coins; i++)
        {
            Coin coin = coinManager.SpawnCoin(AVUtility.Bezier(points, i * step));
            coin.FromCurve = true;
            cell.m_Coins.Add(coin);
        }
    }
}
