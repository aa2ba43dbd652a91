/*
 * Holds one obstacle's editable settings and the coin sets attached to it. It loads them from a
 * JSON node and writes them back with ConstructJSONString. Each setter acts only on a real change
 * and passes the new value to every subscribed REObstacleInstance; the position and rotation
 * setters send start and end together. Coin sets live in CoinSetData, and the methods at the end
 * create, duplicate and remove them while telling subscribers. The written JSON carries coin data
 * twice: flattened positions, and per-set editor settings, which are the part read back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class REObstacleData
{
#region Fields

    private AGObstacleType m_Type;
    private AGObstacleDefinition.HitSound m_HitSound;
    private AGObstacleDefinition.IdleSound m_IdleSound;
    /// <summary>
    /// These initial values of 1 hold for the parameterless constructor; the JSON constructor
    /// overwrites speed and rotation speed from the node.
    /// </summary>
    private float m_Scale = 1f;
    private float m_Speed = 1f;
    private float m_RotationSpeed = 1f;
    private float m_ActivationDistance;
    private float m_RotationActivationDistance;
    private Vector3 m_StartPosition;
    private Vector3 m_EndPosition;
    private Vector3 m_StartRotation;
    private Vector3 m_EndRotation;
    private AGObstacleDefinition.AnimationType m_AnimationOverride;

    /// <summary>
    /// Instances mirroring this data; the copy constructor does not copy them.
    /// </summary>
    public List<REObstacleInstance> SubscribedObstacles = new List<REObstacleInstance>();

    /// <summary>
    /// Coin sets owned by this obstacle; list order is kept in both JSON coin arrays.
    /// </summary>
    public List<RECoinSetData> CoinSetData = new List<RECoinSetData>();

#endregion

#region Constructors

    public REObstacleData()
    {

    }

    /// <summary>
    /// Copies every setting and gives the copy its own RECoinSetData copies, so editing one
    /// obstacle's coin sets leaves the other's unchanged.
    /// </summary>
    public REObstacleData(REObstacleData toCopy)
    {
        m_Type = toCopy.m_Type;
        m_Scale = toCopy.m_Scale;
        m_Speed = toCopy.m_Speed;
        m_RotationSpeed = toCopy.m_RotationSpeed;
        m_ActivationDistance = toCopy.m_ActivationDistance;
        m_RotationActivationDistance = toCopy.m_RotationActivationDistance;
        
        m_StartPosition = toCopy.m_StartPosition;
        m_EndPosition = toCopy.m_EndPosition;
        m_StartRotation = toCopy.m_StartRotation;
        m_EndRotation = toCopy.m_EndRotation;
        
        m_AnimationOverride = toCopy.m_AnimationOverride;
        m_HitSound = toCopy.m_HitSound;
        m_IdleSound = toCopy.m_IdleSound;

        for (int i = 0; i < toCopy.CoinSetData.Count; ++i)
        {
            CoinSetData.Add(new RECoinSetData(toCopy.CoinSetData[i]));
        }
    }

    public REObstacleData(SimpleJSON.JSONNode node)
    {
        // Type has no fallback: a missing or unknown name makes Enum.Parse throw out of the
        // constructor. The sound and animation fields below drop to DEFAULT instead.
        m_Type = (AGObstacleType)System.Enum.Parse(typeof(AGObstacleType), node["type"].Value);

        try
        {
            m_HitSound = (AGObstacleDefinition.HitSound)System.Enum.Parse(typeof(AGObstacleDefinition.HitSound), node["hitSound"].Value);
        }
        catch (System.Exception)
        {
            m_HitSound = AGObstacleDefinition.HitSound.DEFAULT;
        }
        try
        {
            m_IdleSound = (AGObstacleDefinition.IdleSound)System.Enum.Parse(typeof(AGObstacleDefinition.IdleSound), node["idleSound"].Value);
        }
        catch (System.Exception)
        {
            m_IdleSound = AGObstacleDefinition.IdleSound.DEFAULT;
        }
        try
        {
            m_AnimationOverride = (AGObstacleDefinition.AnimationType)System.Enum.Parse(typeof(AGObstacleDefinition.AnimationType), node["animation"].Value);
        }
        catch (System.Exception)
        {
            m_AnimationOverride = AGObstacleDefinition.AnimationType.DEFAULT;
        }

        // Only scale has an explicit default of 1; the other numbers are read directly with
        // AsFloat.
        m_Scale = REUtility.JSONParsing.SafeParse(node, "scale", 1f);
        m_Speed = node["speed"].AsFloat;
        m_RotationSpeed = node["rotationSpeed"].AsFloat;
        m_ActivationDistance = node["activationDistance"].AsFloat;
        m_RotationActivationDistance = node["rotationActivationDistance"].AsFloat;

        // With two or more location nodes, the first two become start and end and any others are
        // ignored. With one node, start and end are equal. With none, both keep the zero vector.
        if (node["locationNodes"].Count > 1)
        {
            m_StartPosition = REUtility.JSONParsing.JSONToVec3(node["locationNodes"][0].Value);
            m_EndPosition = REUtility.JSONParsing.JSONToVec3(node["locationNodes"][1].Value);
        }
        else if (node["locationNodes"].Count > 0)
        {
            m_StartPosition = REUtility.JSONParsing.JSONToVec3(node["locationNodes"][0].Value);
            m_EndPosition = m_StartPosition;
        }

        // Rotations follow the same rule as locations.
        if (node["rotationNodes"].Count > 1)
        {
            m_StartRotation = REUtility.JSONParsing.JSONToVec3(node["rotationNodes"][0].Value);
            m_EndRotation = REUtility.JSONParsing.JSONToVec3(node["rotationNodes"][1].Value);
        }
        else if (node["rotationNodes"].Count > 0)
        {
            m_StartRotation = REUtility.JSONParsing.JSONToVec3(node["rotationNodes"][0].Value);
            m_EndRotation = m_StartRotation;
        }

        // Each entry becomes a RECoinSetData through its JSON constructor, in file order;
        // CoinLocations is not read back.
        if(node["CoinSetData"] != null)
        {
            for (int i = 0; i < node["CoinSetData"].Count; ++i)
            {
                RECoinSetData coinSet = new RECoinSetData(node["CoinSetData"][i]);
                CoinSetData.Add(coinSet);
            }
        }
    }

#endregion

#region Properties

    public AGObstacleType ObsType
    {
        get { return m_Type; }
        // Like every setter below, notifies only on an actual change, so assigning the current
        // value sends nothing.
        set
        {
            if (m_Type != value)
            {
                m_Type = value;
                OnTypeChanged();
            }
        }
    }

    public float Scale
    {
        get { return m_Scale; }
        set
        {
            if (m_Scale != value)
            {
                m_Scale = value;
                OnScaleChanged();
            }
        }
    }

    public float Speed
    {
        get { return m_Speed; }
        set
        {
            if (m_Speed != value)
            {
                m_Speed = value;
                OnSpeedChanged();
            }
        }
    }

    public float RotationSpeed
    {
        get { return m_RotationSpeed; }
        set
        {
            if (m_RotationSpeed != value)
            {
                m_RotationSpeed = value;
                OnRotationSpeedChanged();
            }
        }
    }

    public float ActivationDistance
    {
        get { return m_ActivationDistance; }
        set
        {
            if (m_ActivationDistance != value)
            {
                m_ActivationDistance = value;
                OnActivationDistanceChanged();
            }
        }
    }

    public float RotationActivationDistance
    {
        get { return m_RotationActivationDistance; }
        set
        {
            if (m_RotationActivationDistance != value)
            {
                m_RotationActivationDistance = value;
                OnRotationActivationDistanceChanged();
            }
        }
    }

    public Vector3 StartPosition
    {
        get { return m_StartPosition; }
        // Changing either end sends both start and end to subscribers, so they always receive the
        // full pair.
        set
        {
            if(m_StartPosition != value)
            {
                m_StartPosition = value;
                OnPositionsChanged();
            }
        }
    }

    public Vector3 EndPosition
    {
        get { return m_EndPosition; }
        set
        {
            if(m_EndPosition != value)
            {
                m_EndPosition = value;
                OnPositionsChanged();
            }
        }
    }

    public Vector3 StartRotation
    {
        get { return m_StartRotation; }
        set
        {
            if(m_StartRotation != value)
            {
                m_StartRotation = value;
                OnRotationsChanged();
            }
        }
    }

    public Vector3 EndRotation
    {
        get { return m_EndRotation; }
        set
        {
            if (m_EndRotation != value)
            {
                m_EndRotation = value;
                OnRotationsChanged();
            }
        }
    }

    public AGObstacleDefinition.AnimationType AnimationOverride
    {
        get { return m_AnimationOverride; }
        set
        {
            if(m_AnimationOverride != value)
            {
                m_AnimationOverride = value;
                OnAnimationOverrideChanged();
            }
        }
    }

    public AGObstacleDefinition.HitSound HitSound
    {
        get { return m_HitSound; }
        set
        {
            if (m_HitSound != value)
            {
                m_HitSound = value;
                OnHitSoundChanged();
            }
        }
    }

    public AGObstacleDefinition.IdleSound IdleSound
    {
        get { return m_IdleSound; }
        set
        {
            if (m_IdleSound != value)
            {
                m_IdleSound = value;
                OnIdleSoundChanged();
            }
        }
    }

#endregion

#region Event Handling

    /// <summary>
    /// Each handler walks SubscribedObstacles in list order and passes the current field value.
    /// </summary>
    void OnTypeChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnTypeChanged(m_Type);
        }
    }

    void OnAnimationOverrideChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnAnimationOverrideChanged(m_AnimationOverride);
        }
    }

    void OnHitSoundChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnHitSoundChanged(m_HitSound);
        }
    }

    void OnIdleSoundChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnIdleSoundChanged(m_IdleSound);
        }
    }

    void OnScaleChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnScaleChanged(m_Scale);
        }
    }

    void OnSpeedChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnSpeedChanged(m_Speed);
        }
    }

    void OnRotationSpeedChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnRotationSpeedChanged(m_RotationSpeed);
        }
    }

    void OnActivationDistanceChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnActivationDistanceChanged(m_ActivationDistance);
        }
    }

    void OnRotationActivationDistanceChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnRotationActivationDistanceChanged(m_RotationActivationDistance);
        }
    }

    void OnPositionsChanged()
    {
        for(int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnPositionsChanged(m_StartPosition, m_EndPosition);
        }
    }

    void OnRotationsChanged()
    {
        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnRotationsChanged(m_StartRotation, m_EndRotation);
        }
    }

#endregion

#region Generate JSON

    public string ConstructJSONString()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        str.Append("{");
        REUtility.JSONParsing.AppendKeyValueJSONPair("type", ObsType.ToString(), str);
        str.Append(",");
        // Both the position and rotation arrays always hold two entries, even when start equals
        // end. A reload then takes the two-node branch and restores them unchanged.
        str.Append("\"locationNodes\":[");
        str.Append(REUtility.JSONParsing.Vec3ToJSON(m_StartPosition));
        str.Append(",");
        str.Append(REUtility.JSONParsing.Vec3ToJSON(m_EndPosition));
        str.Append("],");
        str.Append("\"rotationNodes\":[");
        str.Append(REUtility.JSONParsing.Vec3ToJSON(m_StartRotation));
        str.Append(",");
        str.Append(REUtility.JSONParsing.Vec3ToJSON(m_EndRotation));
        str.Append("],");

        // CoinLocations joins the position lists of all sets into one flat array. Example: sets of
        // 3 and 2 coins give 5 vectors, with nothing marking where one set ends.
        bool addedCoins = false;
        str.Append("\"CoinLocations\":[");
        for (int i = 0; i < CoinSetData.Count; ++i)
        {
            if (addedCoins) { str.Append(","); }
            str.Append(CoinSetData[i].ConstructJSONString());
            addedCoins = true;
        }
        str.Append("],");
        // CoinSetData holds each set's editor settings, the part the JSON constructor reads to
        // rebuild the sets.
        str.Append("\"CoinSetData\":[");
        for (int i = 0; i < CoinSetData.Count; ++i)
        {
            if (i != 0) { str.Append(","); }
            str.Append(CoinSetData[i].ConstructEditorJSONString());
        }
        str.Append("],");
        // Numbers go through AppendKeyValueJSONPair as floats, while enum fields are written by
        // name so Enum.Parse can read them back.
        REUtility.JSONParsing.AppendKeyValueJSONPair("scale", m_Scale, str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("activationDistance", ActivationDistance, str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("rotationActivationDistance", RotationActivationDistance, str);
        str.Append(",");
        // wrapMode is always written empty and is not read by the JSON constructor.
        REUtility.JSONParsing.AppendKeyValueJSONPair("wrapMode", string.Empty, str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("speed", Speed, str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("rotationSpeed", RotationSpeed, str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("animation", AnimationOverride.ToString(), str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("hitSound", HitSound.ToString(), str);
        str.Append(",");
        REUtility.JSONParsing.AppendKeyValueJSONPair("idleSound", IdleSound.ToString(), str);

        str.Append("}");

        return str.ToString();
    }

#endregion

#region Coin Sets

    public void CreateNewCoinSet()
    {
        // Adds a set with default settings, then passes it to each subscriber's OnCoinSetCreated.
        RECoinSetData newSet = new RECoinSetData();
        CoinSetData.Add(newSet);

        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnCoinSetCreated(newSet);
        }
    }

    public void DuplicateCoinSet(RECoinSetData src)
    {
        // The duplicate copies settings from src and starts with no subscribed instances of its
        // own.
        RECoinSetData newSet = new RECoinSetData(src);
        CoinSetData.Add(newSet);

        for (int i = 0; i < SubscribedObstacles.Count; ++i)
        {
            SubscribedObstacles[i].OnCoinSetCreated(newSet);
        }
    }

    public void RemoveCoinSet(RECoinSetData coin)
    {
        // A set not in the list is ignored, and no subscriber is told; List.Remove drops only the
        // first matching reference.
        if (CoinSetData.Contains(coin))
        {
            CoinSetData.Remove(coin);

            for (int i = 0; i < SubscribedObstacles.Count; ++i)
            {
                SubscribedObstacles[i].OnCoinSetRemoved(coin);
            }
        }
    }

#endregion
}
