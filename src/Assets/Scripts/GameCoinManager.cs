/*
 * Pools coin objects and spins the coins near the player. Coins move between the active Coins list
 * and InactiveCoins. SpawnCoin takes from the inactive list and grows the pool by one coin when it
 * is empty. DestroyCoin and the static RecycleCoin return coins to the pool. OnUpdate advances one
 * shared rotation angle and passes it to the coins of the previous, current and next cells around
 * the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCoinManager : MonoBehaviour {

    private const float RotationSpeed = 180;
    private float rot = 0;

    public GameObject CoinPrefab;

    public List<Coin> Coins = new List<Coin>();
    public List<Coin> InactiveCoins = new List<Coin>(150);

    public int CoinIndex = 0;

    private int CoinsSpawnedThisRun = 0;

    /// <summary>
    /// Does nothing if no manager has been set up in Awake.
    /// </summary>
    public static void RecycleCoin(Coin c, CoinDestroyReason reason)
    {
        if (m_Instance != null)
        {
            m_Instance.DestroyCoin(c, reason);
        }
    }

    public static GameCoinManager m_Instance = null;
    public static GameCoinManager GetInstance()
    {
        if (m_Instance != null)
        {
            return m_Instance;
        }
        else
        {
            return null;
        }
    }

    private void Awake()
    {
        m_Instance = this;
    }

    public void OnUpdate()
    {
        rot += RotationSpeed * Time.deltaTime;
        Quaternion spin = Quaternion.Euler(0, rot, 0);

        if(GameData.PlayerCurrentCell.Previous != null)
        {
            // Iterating from the end means a coin removed from its cell's list during UpdateCoin
            // does not make the loop skip the next one.
            for(int i = GameData.PlayerCurrentCell.Previous.m_Coins.Count-1; i >= 0; i--)
            {
                GameData.PlayerCurrentCell.Previous.m_Coins[i].UpdateCoin(Time.deltaTime, spin, rot);
            }
        }

        for (int i = GameData.PlayerCurrentCell.m_Coins.Count-1; i >= 0; i--)
        {
            GameData.PlayerCurrentCell.m_Coins[i].UpdateCoin(Time.deltaTime, spin, rot);
        }
        for (int i = GameData.PlayerCurrentCell.NeighbourN.m_Coins.Count-1; i >= 0; i--)
        {
            GameData.PlayerCurrentCell.NeighbourN.m_Coins[i].UpdateCoin(Time.deltaTime, spin, rot);
        }
    }

    public void CreateCoins(int maxCoins)
    {
        for (int i = 0; i < maxCoins; i++)
        {
            GameObject o = (GameObject)GameObject.Instantiate(CoinPrefab);
            Coin c = o.AddComponent<Coin>();
            c.Reset();

            InactiveCoins.Add(c);
            c.transform.parent = this.transform;
        }
    }

    public Coin SpawnCoin(float x, float y, float z)
    {
        return SpawnCoin(new Vector3(x,y,z));
    }

    /// <summary>
    /// When the pool is empty one coin is created and the call repeats, which then finds it. Only
    /// this overload counts CoinsSpawnedThisRun.
    /// </summary>
    public Coin SpawnCoin(Vector3 pos)
    {
        if (InactiveCoins.Count > 0)
        {
            CoinsSpawnedThisRun++;
            Coin c = InactiveCoins[0];
            InactiveCoins.Remove(c);
            return ActivateCoin(c, pos);
        }

        CreateCoins(1);
        return SpawnCoin(pos);
    }

    public Coin SpawnCoin(Vector3 pos, GameObject parentObject)
    {
        if (InactiveCoins.Count > 0)
        {
            Coin c = InactiveCoins[0];
            InactiveCoins.Remove(c);
            return ActivateCoin(c, pos, parentObject);
        }

        CreateCoins(1);
        return SpawnCoin(pos, parentObject);
    }


    private Coin ActivateCoin(Coin c, Vector3 pos)
    {
        // Coins.Count before the add is the index the coin takes when appended to Coins, though
        // later removals can shift it.
        c.Activate(pos, null, Coins.Count);

        c.MonetaryValue = 1;
    
        c.FromCurve = false;

        Coins.Add(c);

        return c;
    }
    private Coin ActivateCoin(Coin c, Vector3 pos, GameObject parentObject)
    {
        c.MonetaryValue = 1;

        c.Activate(pos, parentObject, Coins.Count);

        c.FromCurve = false;

        Coins.Add(c);

        return c;
    }


    public void DestroyCoin(Coin c)
    {
        DestroyCoin(c, CoinDestroyReason.DEFAULT);
    }

    public void DestroyCoin(Coin c, CoinDestroyReason reason)
    {
        // Guards against returning the same coin twice, which would put it in the pool twice and
        // hand it out to two spawns.
        if (InactiveCoins.Contains(c))
        {
            Debug.LogWarning("Inactive coins already has this coin!");
            return;
        }

        c.Deactivate(reason);

        Coins.Remove(c);
        InactiveCoins.Add(c);
    }

    private void CheckCoinLists()
    {
    }
}
