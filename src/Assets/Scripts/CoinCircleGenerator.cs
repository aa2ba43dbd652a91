/*
 * Keeps a ring of pooled coins round a fixed centre: OnStart spawns them, and each OnUpdate turns
 * the ring and repositions every coin. The ring ends either through CollectAllCoins, which pays
 * for each coin, or through Release, which returns the coins unpaid. Both of these clear the list
 * and switch off updates.
 */
using System.Collections.Generic;
using UnityEngine;

// A ring of coins in the air, turning; riding through it collects every coin at once.
public class CoinCircleGenerator
{
    private const float Radius = 0.5f;
    private const float TurnSpeed = 180f;

    public bool active;

    private List<Coin> m_Coins = new List<Coin>();
    private Vector3 m_Centre;
    private float m_Angle;
    private GameCoinManager m_CoinManager;

    public void OnStart(stCell cell, GameCoinManager coinManager, int count, Vector3 centre)
    {
        m_CoinManager = coinManager;
        m_Centre = centre;
        for (int i = 0; i < count; i++)
        {
            m_Coins.Add(coinManager.SpawnCoin(centre));
        }
        active = true;
        PlaceCoins();
    }

    public Vector3 GetRingPos()
    {
        return m_Centre;
    }

    public void OnUpdate()
    {
        if (!active)
        {
            return;
        }
        // At 180 degrees a second the ring makes half a turn each second; the angle is never
        // wrapped, which cos and sin do not need.
        m_Angle += TurnSpeed * Time.deltaTime;
        PlaceCoins();
    }

    // The coins stand evenly round the ring, facing the rider.
    private void PlaceCoins()
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            // With 4 coins and m_Angle 0, the coins sit at 0, 90, 180 and 270 degrees, 0.5 from
            // the centre in the upright x-y plane.
            float angle = (m_Angle + 360f * i / m_Coins.Count) * Mathf.Deg2Rad;
            m_Coins[i].Position = m_Centre + new Vector3(Mathf.Cos(angle) * Radius, Mathf.Sin(angle) * Radius, 0f);
            m_Coins[i].transform.position = m_Coins[i].Position;
        }
    }

    // Counted as if each coin had been picked up on its own.
    public void CollectAllCoins(GameCoinManager coinManager)
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            GameData.AddCoinsToRun(m_Coins[i].MonetaryValue);
            // Each coin adds 10 times the score multiplier.
            GameData.AddScoreToRun(10 * GameData.ScoreMultiplier);
            coinManager.DestroyCoin(m_Coins[i], CoinDestroyReason.PLAYER_PICKUP);
        }
        m_Coins.Clear();
        NMenuManager.Manager.UpdateCoinDisplay();
        GameData.CoinHUDString = GameData.CoinsCollectedOnRun.ToString();
        GameAudioController.PlayCoin(false);
        active = false;
    }

    public void Release()
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            m_CoinManager.DestroyCoin(m_Coins[i], CoinDestroyReason.RECYCLING_TILE);
        }
        m_Coins.Clear();
        active = false;
    }
}
