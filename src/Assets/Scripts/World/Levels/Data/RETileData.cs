using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static REUtility;
using System.Text;
using System;
/// <summary>
/// At authoring time, this is the actual data
/// behind the RETileInstance that allows us to keep
/// track of the state of the tile when the editor replays the tile.
/// </summary>
public class RETileData
{
    public string Name;
    private enCellType m_Type;

    public string CameraEffect;

    /// <summary>
    /// Starts true, so a newly constructed tile counts as unsaved; CreateFromJSONNode clears it
    /// once loading is done.
    /// </summary>
    private bool m_IsDirty = true;

    public List<REPowerupData>          Powerups        = new List<REPowerupData>();
    public List<REObstacleData>         Obstacles       = new List<REObstacleData>();
    public List<RECoinData>             CoinData        = new List<RECoinData>();
    public List<RECoinSetData>          CoinSetData     = new List<RECoinSetData>();
    public List<RECoinCurveData>        CoinCurveData   = new List<RECoinCurveData>();

    /// <summary>
    /// A list of the all the tile instances subscribed to this tile.
    /// The instances are updated when this class is updated.
    /// </summary>
    public List<RETileInstance> SubscribedTiles = new List<RETileInstance>();

    /// <summary>
    /// Zero arg constructor for a new instance
    /// </summary>
    public RETileData()
    {

    }

    /// <summary>
    /// Whether or not the data contained in this tile class has been changed and needs to be saved.
    /// </summary>
    public bool IsDirty
    {
        get
        {
            return m_IsDirty;
        }
        set
        {
            if (m_IsDirty != value) m_IsDirty = value;
        }
    }

    /// <summary>
    /// The type enumeration of the tile    
    /// Also informs our subscribers of the change.
    /// </summary>
    public enCellType Type
    {
        get
        {
            return m_Type;
        }
        set
        {
            if (m_Type != value)
            {
                m_Type = value;
                // Subscribers are notified first, then the tile is marked as needing a save.
                SendTileTypeChanged();
                IsDirty = true;
            }
        }
    }
    public void CreateNewCoin()
    {
        RECoinData newCoinData = new RECoinData();

        // The coin is added before subscribers are told, so a subscriber can already find it in
        // CoinData.
        CoinData.Add(newCoinData);

        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinCreated(newCoinData);
        }
        IsDirty = true;
    }
    public void DuplicateCoin(RECoinData src)
    {
        RECoinData newCoinData = new RECoinData(src);
        CoinData.Add(newCoinData);
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinCreated(newCoinData);
        }
        IsDirty = true;
    }
    public void RemoveCoin(RECoinData coin)
    {
        // Subscribers hear only about coins that were really in the list. List.Remove drops just
        // the first matching entry.
        if (CoinData.Contains(coin))
        {
            CoinData.Remove(coin);
            for (int i = 0; i < SubscribedTiles.Count; ++i)
            {
                SubscribedTiles[i].OnCoinRemoved(coin);
            }
        }
        // IsDirty is set even when the coin was not found.
        IsDirty = true;
    }

    public void CreateNewCoinSet()
    {
        RECoinSetData newData = new RECoinSetData();
        
        CoinSetData.Add(newData);
        
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinSetCreated(newData);
        }
        IsDirty = true;
    }
    public void DuplicateCoinSet(RECoinSetData src)
    {
        RECoinSetData newData = new RECoinSetData(src);
        CoinSetData.Add(newData);
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinSetCreated(newData);
        }
        IsDirty = true;
    }
    public void RemoveCoinSet(RECoinSetData coin)
    {
        if (CoinSetData.Contains(coin))
        {
            CoinSetData.Remove(coin);
            for (int i = 0; i < SubscribedTiles.Count; ++i)
            {
                SubscribedTiles[i].OnCoinSetRemoved(coin);
            }
        }
        IsDirty = true;
    }

    public void CreateNewCoinCurve()
    {
        RECoinCurveData newData = new RECoinCurveData();

        CoinCurveData.Add(newData);

        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinCurveCreated(newData);
        }
        IsDirty = true;
    }
    public void DuplicateCoinCurve(RECoinCurveData src)
    {
        RECoinCurveData newData = new RECoinCurveData(src);
        CoinCurveData.Add(newData);
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnCoinCurveCreated(newData);
        }
        IsDirty = true;
    }
    public void RemoveCoinCurve(RECoinCurveData coin)
    {
        if (CoinCurveData.Contains(coin))
        {
            CoinCurveData.Remove(coin);
            for (int i = 0; i < SubscribedTiles.Count; ++i)
            {
                SubscribedTiles[i].OnCoinCurveRemoved(coin);
            }
        }
        IsDirty = true;
    }


    /// <summary>
    /// Creates a new obstacle with defaults on this tile.
    /// </summary>
    public void CreateNewObstacle()
    {
        REObstacleData obsData = new REObstacleData();

        Obstacles.Add(obsData);

        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnObstacleCreated(obsData);
        }
        IsDirty = true;
    }

    /// <summary>
    /// Duplicates another obstacle using the copy c'tor into this tiledata
    /// </summary>
    /// <param name="src">The source to copy from.</param>
    public void DuplicateObstacle(REObstacleData src)
    {
        // The copy constructor builds a separate object, so editing the duplicate leaves src
        // unchanged.
        REObstacleData obsData = new REObstacleData(src);
        Obstacles.Add(obsData);
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnObstacleCreated(obsData);
        }
        IsDirty = true;
    }

    /// <summary>
    /// Removes an obstacle from our list, and informs subscribers of the change.
    /// </summary>
    /// <param name="obs">The obstacle to remove from our list.</param>
    public void RemoveObstacle(REObstacleData obs)
    {
        if (Obstacles.Contains(obs))
        {
            Obstacles.Remove(obs);
            for (int i = 0; i < SubscribedTiles.Count; ++i)
            {
                SubscribedTiles[i].OnObstacleRemoved(obs);
            }
        }
        IsDirty = true;
    }

    /// <summary>
    /// Adds a new powerup with default values to this tile.
    /// </summary>
    public void CreateNewPowerup()
    {
        REPowerupData powData = new REPowerupData();

        Powerups.Add(powData);

        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnPowerupCreated(powData);
        }
        IsDirty = true;
    }

    /// <summary>
    /// Duplicates a powerup from another source and adds it to this tile.
    /// </summary>
    /// <param name="src">The source to copy.</param>
    public void DuplicatePowerup(REPowerupData src)
    {
        REPowerupData powData = new REPowerupData(src);

        Powerups.Add(powData);

        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnPowerupCreated(powData);
        }
        IsDirty = true;
    }

    /// <summary>
    /// Removes a powerup from our list of subscribers and informs the subscribers of the change.
    /// </summary>
    /// <param name="pow"></param>
    public void RemovePowerup(REPowerupData pow)
    {
        if (Powerups.Contains(pow))
        {
            Powerups.Remove(pow);
            for (int i = 0; i < SubscribedTiles.Count; ++i)
            {
                SubscribedTiles[i].OnPowerupRemoved(pow);
            }
        }
        IsDirty = true;
    }

    /// <summary>
    /// Pushes an event to all subscribed tiles that our tile type changed
    /// and the tiles need to act accordingly.
    /// </summary>
    private void SendTileTypeChanged()
    {
        for (int i = 0; i < SubscribedTiles.Count; ++i)
        {
            SubscribedTiles[i].OnTileTypeChanged(m_Type);
        }
    }

    /// <summary>
    /// Convert this class to a JSON string, representing our class for file saving.
    /// </summary>
    /// <returns></returns>
    public string ConstructJSONString()
    {
        // Shared across the two loops that fill "CoinLocations", so a comma goes between every
        // entry even when one list is empty.
        bool boolIsNotFirst = false;
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        JSONParsing.AppendKeyValueJSONPair("Name", Name, builder);
        builder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("Type", Type.ToString(), builder);
        builder.Append(",");
        builder.Append("\"Powerups\":[");
        for (int i = 0; i < Powerups.Count; ++i)
        {
            if (i != 0) builder.Append(",");
            builder.Append(Powerups[i].ConstructJSONString());
        }
        builder.Append("],");

        builder.Append("\"Obstacles\":[");
        for (int i = 0; i < Obstacles.Count; ++i)
        {
            if (i != 0) builder.Append(",");
            builder.Append(Obstacles[i].ConstructJSONString());
        }
        builder.Append("],");

        boolIsNotFirst = false;
        // "CoinLocations" holds the coin sets first, then the single coins, in one array. Single
        // coins are also written again under "CoinData".
        builder.Append("\"CoinLocations\":[");
        for (int i = 0; i < CoinSetData.Count; ++i)
        {
            if (boolIsNotFirst) builder.Append(",");
            builder.Append(CoinSetData[i].ConstructJSONString());
            boolIsNotFirst = true;
        }
        for (int i = 0; i < CoinData.Count; ++i)
        {
            if (boolIsNotFirst) builder.Append(",");
            builder.Append(CoinData[i].ConstructJSONString());
            boolIsNotFirst = true;
        }
        builder.Append("],");
        builder.Append("\"CoinData\":[");
        for (int i = 0; i < CoinData.Count; ++i)
        {
            if (i != 0) builder.Append(",");
            builder.Append(CoinData[i].ConstructJSONString());
        }
        builder.Append("],");
        builder.Append("\"CoinSetData\":[");
        for (int i = 0; i < CoinSetData.Count; ++i)
        {
            if (i != 0) builder.Append(",");
            // "CoinSetData" uses the editor form of each set, unlike the form written into
            // "CoinLocations" above.
            builder.Append(CoinSetData[i].ConstructEditorJSONString());
        }
        builder.Append("],");

        builder.Append("\"CoinCurveData\":[");

        for (int i = 0; i < CoinCurveData.Count; ++i)
        {
            if (i != 0) builder.Append(",");
            builder.Append(CoinCurveData[i].ConstructJSONString());
        }
        builder.Append("],");
        // CameraEffect is the last key, so no comma follows it; every array before it ends with
        // "],".
        JSONParsing.AppendKeyValueJSONPair("CameraEffect", CameraEffect, builder);

        builder.Append("}");
        return builder.ToString();
    }

    /// <summary>
    /// Static constructor for creating this class from a JSON file node.
    /// </summary>
    /// <param name="tileNode">The node describing the tile</param>
    /// <returns>A new RETileData</returns>
    public static RETileData CreateFromJSONNode(JSONNode tileNode)
    {
        RETileData retd = new RETileData();

        retd.Name = tileNode["Name"].Value;
        try
        {
            // Goes through the Type setter, which also sets IsDirty; no tiles are subscribed yet,
            // so no one is notified. An unknown or empty name leaves the default enCellType.
            retd.Type = (enCellType)Enum.Parse(typeof(enCellType), tileNode["Type"].Value);
        }
        catch
        {
        }
        retd.CameraEffect = tileNode["CameraEffect"].Value;

        //Tell the tile to build itself from these nodes.
        for (int i = 0; i < tileNode["Powerups"].Count; ++i)
        {
            REPowerupData repd = new REPowerupData(tileNode["Powerups"][i]);
            retd.Powerups.Add(repd);
        }
        for (int i = 0; i < tileNode["Obstacles"].Count; ++i)
        {
            REObstacleData obsData = new REObstacleData(tileNode["Obstacles"][i]);
            retd.Obstacles.Add(obsData);
        }


        // Only the position is restored for each entry, from the string value of the node.
        // "CoinLocations" is not read back here.
        for (int i = 0; i < tileNode["CoinData"].Count; ++i)
        {
            RECoinData coinData = new RECoinData();
            coinData.Position = JSONParsing.JSONToVec3(tileNode["CoinData"][i].Value);
            retd.CoinData.Add(coinData);
        }

        //NEW STYLE COIN DATA
        for (int i = 0; i < tileNode["CoinSetData"].Count; ++i)
        {
            RECoinSetData coinLocData = new RECoinSetData(tileNode["CoinSetData"][i]);
            retd.CoinSetData.Add(coinLocData);
        }
        for (int i = 0; i < tileNode["CoinCurveData"].Count; ++i)
        {
            RECoinCurveData coinLocData = new RECoinCurveData(tileNode["CoinCurveData"][i]);
            retd.CoinCurveData.Add(coinLocData);
        }
        // Cleared last because the Type setter above marks the tile dirty.
        retd.IsDirty = false;
        return retd;
    }

    /// <summary>
    /// Copy the source data to the destination data.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="dest"></param>
    public static void Copy(RETileData source, RETileData dest)
    {
        // Copies list references, not contents, so source and dest share the same lists afterward.
        // Name and SubscribedTiles are not copied. Type goes through the setter and notifies
        // dest's subscribers if it changes.
        dest.Type = source.Type;
        dest.CameraEffect = source.CameraEffect;
        dest.Powerups = source.Powerups;
        dest.Obstacles = source.Obstacles;
        dest.CoinData = source.CoinData;
        dest.CoinSetData = source.CoinSetData;
        dest.CoinCurveData = source.CoinCurveData;
    }
}
