using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static REUtility;
using System;
using System.Text;
/// <summary>
/// At authoring time, this is the actual data
/// behind the REPowerupInstance that allows us to keep
/// track of the state of the powerup when the editor replays the tile.
/// </summary>
public class REPowerupData
{
    /// <summary>
    /// Defaults to the enum's zero value until set or parsed.
    /// </summary>
    private PowerUpType m_Type;

    private float m_SpawnChance;

    private Vector3 m_Position;

    private bool m_UseGlobalChance;

    /// <summary>
    /// A list of the all the powerup instances subscribed to this powerup.
    /// The instances are updated when this class is updated.
    /// </summary>
    public List<REPowerupInstance> SubscribedPowerups = new List<REPowerupInstance>();

    /// <summary>
    /// Zero-arg constructor for new, default object
    /// </summary>
    public REPowerupData()
    {

    }

    /// <summary>
    /// Copy-Constructor for creating a duplicate
    /// </summary>
    /// <param name="toCopy">The class to copy</param>
    public REPowerupData(REPowerupData toCopy)
    {
        // SubscribedPowerups is not copied, so the duplicate starts with no subscribers and edits
        // to it never reach the source's instances.
        m_Type			= toCopy.m_Type;
        m_SpawnChance	= toCopy.m_SpawnChance;
        m_Position = toCopy.m_Position;
        m_UseGlobalChance = toCopy.m_UseGlobalChance;
    }

    /// <summary>
    /// Construction from JSON data
    /// </summary>
    /// <param name="powNode">A powerup JSON Node</param>
    public REPowerupData(JSONNode powNode)
    {
        // "location" holds a vector string that JSONToVec3 turns back into a Vector3, matching
        // what ConstructJSONString writes under the same key.
        m_Position = JSONParsing.JSONToVec3(powNode["location"].Value);
        m_SpawnChance = powNode["chance"].AsFloat;
        //try parsing the enum, in case we add new enums after building.
        try
        {
            // If "type" is missing or names no PowerUpType member, Enum.Parse throws and m_Type
            // keeps its default value.
            m_Type = (PowerUpType)Enum.Parse(typeof(PowerUpType), powNode["type"].Value);
        }
        catch
        {
        }
        //for backwards compability.
        try
        {
            // If SafeParse throws, the field stays at the bool default of false, not the true
            // passed here as the fallback.
            m_UseGlobalChance = JSONParsing.SafeParse(powNode, "UseGlobalChance", true);
        }
        catch
        {
            
        }
    }

    public PowerUpType PowType
    {
        get
        {
            return m_Type;
        }
        set
        {
            // Subscribers are told only on a real change, so assigning the current value sends no
            // event.
            if (m_Type != value)
            {
                m_Type = value;
                // The new value is stored before notifying, so a subscriber that reads PowType
                // back sees it.
                OnTypeChanged();
            }
        }
    }

    public float SpawnChance
    {
        get
        {
            return m_SpawnChance;
        }
        set
        {
            if (m_SpawnChance != value)
            {
                m_SpawnChance = value;
                OnSpawnChanceChanged();
            }
        }
    }

    public Vector3 Position
    {
        get
        {
            return m_Position;
        }
        set
        {
            if (m_Position != value)
            {
                m_Position = value;
                OnPositionChanged();
            }
        }
    }

    public bool UseGlobalChance
    {
        get
        {
            return m_UseGlobalChance;
        }
        set
        {
            if (m_UseGlobalChance != value)
            {
                m_UseGlobalChance = value;
                OnUseGlobalSpawnChanged();
            }
        }
    }

    /// <summary>
    /// Inform our subscribers that our pow-type changed.
    /// </summary>
    private void OnTypeChanged()
    {
        for (int i = 0; i < SubscribedPowerups.Count; ++i)
        {
            SubscribedPowerups[i].OnTypeChanged(m_Type);
        }
    }

    /// <summary>
    /// Inform our subscribers that our pow-spawn-chance changed.
    /// </summary>
    private void OnSpawnChanceChanged()
    {
        for (int i = 0; i < SubscribedPowerups.Count; ++i)
        {
            SubscribedPowerups[i].OnSpawnChanceChanged(m_SpawnChance);
        }
    }

    /// <summary>
    /// Inform our subscribers we are using the global chance.
    /// </summary>
    private void OnUseGlobalSpawnChanged()
    {
        for (int i = 0; i < SubscribedPowerups.Count; ++i)
        {
            SubscribedPowerups[i].OnUseGlobalSpawnChanged(m_UseGlobalChance);
        }
    }

    /// <summary>
    /// Inform our subscribers that our pow-position changed.
    /// </summary>
    private void OnPositionChanged()
    {
        for (int i = 0; i < SubscribedPowerups.Count; ++i)
        {
            SubscribedPowerups[i].OnPositionChanged(m_Position);
        }
    }

    /// <summary>
    /// Convert this data to a JSON string, describing the powerup node.
    /// </summary>
    /// <returns></returns>
    public string ConstructJSONString()
    {
        // These keys must match the ones the JSON constructor reads: "type", "chance", "location"
        // and "UseGlobalChance".
        StringBuilder builder = new StringBuilder();
        builder.Append("{");
        JSONParsing.AppendKeyValueJSONPair("type", PowType.ToString(), builder);
        builder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("chance", SpawnChance.ToString(), builder);
        builder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("location", Position, builder);
        builder.Append(",");
        JSONParsing.AppendKeyValueJSONPair("UseGlobalChance", UseGlobalChance, builder);
        builder.Append("}");
        return builder.ToString();
    }
}
