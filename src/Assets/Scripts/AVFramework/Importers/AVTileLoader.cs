/*
 * Parses the tile list from level JSON into AVTile definitions keyed by name. In testing mode the
 * JSON comes from the editor's temp file, and otherwise from a Resources text asset. Load reads
 * every entry through ReadTile, which fills coin points, coin curves, powerups and obstacles and
 * uses ReadVectors for point lists. The finished dictionary replaces the shared one in a single
 * assignment, so tileList sees either the old set or the complete new one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TorriRo.IO;
using SimpleJSON;
using AVExtensions;

// Reads the tiles of the level data (the editor's own format) into the definitions the track is built from.
public static class AVTileLoader
{
    static Dictionary<string, AVTile> m_Tiles = new Dictionary<string, AVTile>();

    /// <summary>
    /// Returns the live dictionary. A reference taken before the next Load keeps the older set,
    /// because Load assigns a new dictionary instead of refilling this one.
    /// </summary>
    public static Dictionary<string, AVTile> tileList()
    {
        return m_Tiles;
    }

    public static void Load(string filename)
    {
        string jsonContent;
        // In testing mode the filename argument is not used.
        if (REMain.IsInTestingMode)
        {
            jsonContent = AVFile.ReadAllText("tempeditorfile_tiles.json");
        }
        else
        {
            TextAsset ta = Resources.Load("JSON/LevelData/" + filename) as TextAsset;
            jsonContent = ta.text;
        }

        JSONNode node = JSONNode.Parse(jsonContent);
        Dictionary<string, AVTile> tiles = new Dictionary<string, AVTile>();
        for (int i = 0; i < node["Tiles"].Count; i++)
        {
            AVTile tile = ReadTile(node["Tiles"][i]);
            // Tiles that share a name collapse to the last one read.
            tiles[tile.Name] = tile;
        }
        // Assigned only after every tile has parsed, so an exception from ReadTile leaves the
        // earlier tiles in place.
        m_Tiles = tiles;
        AVDebug.Log("Tiles loaded: " + tiles.Count);
    }

    static Vector3[] ReadVectors(JSONNode list)
    {
        Vector3[] vectors = new Vector3[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            // Each entry is a string handed to JSONToVec3, not a nested object.
            vectors[i] = REUtility.JSONParsing.JSONToVec3(list[i].Value);
        }
        return vectors;
    }

    static AVTile ReadTile(JSONNode t)
    {
        AVTile tile = new AVTile();
        tile.Name = t["Name"].Value;
        // Enum.Parse throws on an empty or unknown name, which aborts the whole Load.
        tile.Type = Enum.Parse<enCellType>(t["Type"].Value);
        tile.CameraEffect = t["CameraEffect"].Value;
        tile.CoinLocations = ReadVectors(t["CoinLocations"]);

        tile.CoinCurves = new AVCoinCurveDefinition[t["CoinCurveData"].Count];
        for (int i = 0; i < tile.CoinCurves.Length; i++)
        {
            JSONNode c = t["CoinCurveData"][i];
            tile.CoinCurves[i] = new AVCoinCurveDefinition();
            tile.CoinCurves[i].JumpType = Enum.Parse<CoinCurveGenerator.JumpType>(c["JumpType"].Value);
            tile.CoinCurves[i].Position = REUtility.JSONParsing.SafeParse(c, "Position", Vector3.zero);
            tile.CoinCurves[i].MinCoins = REUtility.JSONParsing.SafeParse(c, "MinCoins", 0);
            tile.CoinCurves[i].MaxCoins = REUtility.JSONParsing.SafeParse(c, "MaxCoins", 0);
            tile.CoinCurves[i].FromCenter = REUtility.JSONParsing.SafeParse(c, "FromCenter", false);
        }

        tile.Powerups = new AVPowerupDefinition[t["Powerups"].Count];
        for (int i = 0; i < tile.Powerups.Length; i++)
        {
            JSONNode p = t["Powerups"][i];
            tile.Powerups[i] = new AVPowerupDefinition();
            tile.Powerups[i].Type = Enum.Parse<PowerUpType>(p["type"].Value);
            tile.Powerups[i].Position = REUtility.JSONParsing.SafeParse(p, "location", Vector3.zero);
            // An empty chance text reads as 0.
            tile.Powerups[i].Chance = p["chance"].Value.FloatForeignCharacterParse();
            tile.Powerups[i].UseGlobalChance = REUtility.JSONParsing.SafeParse(p, "UseGlobalChance", true);
        }

        tile.Obstacles = new AGObstacleDefinition[t["Obstacles"].Count];
        for (int i = 0; i < tile.Obstacles.Length; i++)
        {
            JSONNode o = t["Obstacles"][i];
            AGObstacleDefinition obstacle = new AGObstacleDefinition();
            obstacle.Type = Enum.Parse<AGObstacleType>(o["type"].Value);
            obstacle.PositionNodes = ReadVectors(o["locationNodes"]);
            obstacle.RotationNodes = ReadVectors(o["rotationNodes"]);
            // Only the wrap mode has a fallback here: an empty value gives WrapMode.Once, while
            // the animation and sound names below must hold valid names.
            obstacle.NodeWrapMode = o["wrapMode"].Value == string.Empty ? WrapMode.Once : Enum.Parse<WrapMode>(o["wrapMode"].Value);
            obstacle.MovementSpeed = o["speed"].Value.FloatForeignCharacterParse();
            obstacle.RotationSpeed = o["rotationSpeed"].Value.FloatForeignCharacterParse();
            // Movement and rotation each have their own activation distance, and empty values
            // become 0.
            obstacle.MovementActivationDistance = o["activationDistance"].Value.FloatForeignCharacterParse();
            obstacle.RotationActivationDistance = o["rotationActivationDistance"].Value.FloatForeignCharacterParse();
            obstacle.CoinLocations = ReadVectors(o["CoinLocations"]);
            obstacle.animationToPlay = Enum.Parse<AGObstacleDefinition.AnimationType>(o["animation"].Value);
            obstacle.hitSoundToPlay = Enum.Parse<AGObstacleDefinition.HitSound>(o["hitSound"].Value);
            obstacle.idleSoundToPlay = Enum.Parse<AGObstacleDefinition.IdleSound>(o["idleSound"].Value);
            tile.Obstacles[i] = obstacle;
        }
        return tile;
    }
}
