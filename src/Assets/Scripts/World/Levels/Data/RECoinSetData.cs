/*
 * Lays a run of coins from a start point, either straight or along an arc. The count comes from
 * the global RESettings.CoinNumberPerSpawn plus a per-set offset. Constructors go through Init,
 * which stores the values, builds the position array and attaches to the global coin-settings
 * event. Setters act only on a real change: they rebuild the array, then notify each subscribed
 * RECoinSetInstance. Two JSON forms exist: editor settings that the JSON constructor reads back,
 * and a flat list of coin positions for the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class RECoinSetData
{
#region Fields

    private Vector3 m_Position = new Vector3(0f, 0.5f, 0f); //Starting Pos

    /// <summary>
    /// Offsets move the end point relative to Position; the z offset adds to RESettings.CoinLength.
    /// </summary>
    private float m_LaneXOffset;
    private float m_LaneYOffset;
    private float m_LaneZOffset;
    private int m_CoinNumOffset;
    private bool m_Curved;
    private Vector3[] m_CoinPositions;

    public List<RECoinSetInstance> SubscribedEditorCoinSets = new List<RECoinSetInstance>();

#endregion

#region Constructors

    public RECoinSetData()
    {
        Init(new Vector3(0f, 0.5f, 0f), false, 0f, 0f, 0f, 0);
    }

    public RECoinSetData(RECoinSetData toCopy)
    {
        // Copies settings only; subscribers are not copied.
        Init(toCopy.Position, toCopy.m_Curved, toCopy.m_LaneXOffset, toCopy.YOffset, toCopy.ZOffset, toCopy.CoinNumOffset);
    }

    public RECoinSetData(SimpleJSON.JSONNode node)
    {
        // Keys missing from the node fall back to zero or false; the XOffset key fills the lane x
        // offset.
        Init(
        REUtility.JSONParsing.SafeParse(node, "Position", new Vector3(0f,0f,0f)),
        REUtility.JSONParsing.SafeParse(node,"Curved",false),
        REUtility.JSONParsing.SafeParse(node,"XOffset",0f),
        REUtility.JSONParsing.SafeParse(node,"YOffset",0f),
        REUtility.JSONParsing.SafeParse(node,"ZOffset",0f),
        REUtility.JSONParsing.SafeParse(node,"CoinNumOffset",0));
    }

    void Init(Vector3 pos, bool isCurved, float laneOffset, float yOffset, float zOffset, int coinNumOffset)
    {
        m_Position = pos;
        m_Curved = isCurved;
        m_LaneXOffset = laneOffset;
        m_LaneYOffset = yOffset;
        m_LaneZOffset = zOffset;
        // Goes through the property, so the offset is clamped. A non-zero value also runs
        // OnGlobalCoinSettingsChanged before the explicit rebuild below, while the subscriber list
        // is still empty.
        CoinNumOffset = coinNumOffset;

        UpdateCoinPositions();
        // Attaches OnGlobalCoinSettingsChanged so a later global coin-setting change rebuilds this
        // set.
        RESettings.OnCoinSettingsChanged += OnGlobalCoinSettingsChanged;
    }

#endregion

#region Properties

    public Vector3 Position
    {
        get { return m_Position; }
        set
        {
            if (m_Position != value)
            {
                m_Position = value;
                UpdateCoinPositions();
                OnPositionChanged();
            }
        }
    }

    public bool Curved
    {
        get { return m_Curved; }
        set
        {
            if (m_Curved != value)
            {
                m_Curved = value;
                UpdateCoinPositions();
                OnCurveChanged();
            }
        }
    }

    public float XOffset
    {
        get { return m_LaneXOffset; }
        set
        {
            if (m_LaneXOffset != value)
            {
                m_LaneXOffset = value;
                UpdateCoinPositions();
                OnLaneXOffsetChanged();
            }
        }
    }

    public float YOffset
    {
        get { return m_LaneYOffset; }
        set
        {
            if (m_LaneYOffset != value)
            {
                m_LaneYOffset = value;
                UpdateCoinPositions();
                OnLaneYOffsetChanged();
            }
        }
    }

    public float ZOffset
    {
        get { return m_LaneZOffset; }
        set
        {
            if (m_LaneZOffset != value)
            {
                m_LaneZOffset = value;
                UpdateCoinPositions();
                OnLaneZOffsetChanged();
            }
        }
    }

    public int CoinNumOffset
    {
        get { return m_CoinNumOffset; }
        set
        {
            // Clamps to 0 whenever the total count would not be positive. Example with
            // CoinNumberPerSpawn 5: -4 is kept and gives 1 coin, while -5 or -7 become 0 and give
            // 5 coins.
            int newValue = value;
            if (RESettings.CoinNumberPerSpawn + newValue <= 0)
            {
                newValue = 0;
            }
            if (m_CoinNumOffset != newValue)
            {
                m_CoinNumOffset = newValue;
                // A count change alters the array length, so this uses the full rebuild and re-add
                // path rather than a plain notification.
                OnGlobalCoinSettingsChanged();
            }
        }
    }

    public Vector3[] CoinPositions
    {
        get
        {
            // Builds on demand if still null; otherwise returns the cached array, which callers
            // share.
            if (m_CoinPositions == null) { UpdateCoinPositions(); }

            return m_CoinPositions;
        }
    }

#endregion

#region Event Handling

    void OnPositionChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataPositionChanged(m_Position);
        }
    }

    void OnCurveChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataCurveChanged(m_Curved);
        }
    }

    void OnLaneXOffsetChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataLaneOffsetChanged(m_LaneXOffset);
        }
    }

    /// <summary>
    /// Rebuilds first, then removes each subscribed set that has meshes and re-adds it at Position,
    /// then reports through OnPositionChanged.
    /// </summary>
    void OnGlobalCoinSettingsChanged()
    {
        UpdateCoinPositions();
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            if (SubscribedEditorCoinSets[i].CoinMeshes != null)
            {
                SubscribedEditorCoinSets[i]._RemoveFromScene();
                SubscribedEditorCoinSets[i]._AddToScene(null, Position);
            }
        }
        OnPositionChanged();
    }

    void OnLaneYOffsetChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataYOffsetChanged(m_LaneYOffset);
        }
    }

    void OnLaneZOffsetChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataZOffsetChanged(m_LaneZOffset);
        }
    }

    void OnCoinNumOffsetChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataCoinNumOffsetChanged(m_CoinNumOffset);
        }
    }

#endregion

#region Lay Coins

    void UpdateCoinPositions()
    {
        // The count is read from global settings on every rebuild. A change to CoinNumberPerSpawn
        // reaches each set through the settings event. A total of 0 or less leaves an empty array.
        int coins = RESettings.CoinNumberPerSpawn + m_CoinNumOffset;
        m_CoinPositions = new Vector3[Mathf.Max(coins, 0)];
        
        if(Curved)
        {
            Vector3[] points = new Vector3[4];
            points[0] = Position;
            // End point: Position moved by the x and y offsets, and along z by CoinLength plus the
            // z offset. The inner points sit at 33% and 66% of the straight line, raised by
            // CoinHeightCurve, and the second also by the y offset.
            points[3] = Position + new Vector3(XOffset, m_LaneYOffset, RESettings.CoinLength + m_LaneZOffset);
            points[1] = Vector3.Lerp(points[0], points[3], 0.33f) + new Vector3(0, RESettings.CoinHeightCurve, 0f);
            points[2] = Vector3.Lerp(points[0], points[3], 0.66f) + new Vector3(0, RESettings.CoinHeightCurve + m_LaneYOffset, 0f);

            // Example: 5 coins give step 0.25 and parameters 0, 0.25, 0.5, 0.75, 1; one coin gives
            // step 0, leaving only parameter 0.
            float step = coins > 1 ? 1f / (coins - 1) : 0f;

            for (int i = 0; i < coins; i++)
            {
                m_CoinPositions[i] = AVUtility.Bezier(points, i * step);
            }  
        }
        else
        {
            float step = coins > 1 ? 1f / (coins - 1) : 0f;

            for (int i = 0; i < coins; i++)
            {
                // Straight run: evenly interpolated toward the same end point the curve uses. The
                // first coin is at Position and, with two or more coins, the last is at the end
                // point.
                m_CoinPositions[i] = Vector3.Lerp(Position, Position + new Vector3(XOffset, m_LaneYOffset, RESettings.CoinLength + m_LaneZOffset), i * step);
            }
        }
    }
    
#endregion

#region Generate JSON

    //generate the editor-specific data
    public string ConstructEditorJSONString()
    {
        // Offsets are written with two decimals (F2), so reloading rounds them; for example,
        // 1.23456 is saved as 1.23.
        return "{" + quote("Position") + ":" + REUtility.JSONParsing.Vec3ToJSON(Position) + "," +
        quote("Curved") + ":" + quote(m_Curved.ToString()) + "," +
        quote("XOffset") + ":" + quote(XOffset.ToString("F2")) + "," +
        quote("YOffset") + ":" + quote(YOffset.ToString("F2")) + "," +
        quote("ZOffset") + ":" + quote(ZOffset.ToString("F2")) + "," +
        quote("CoinNumOffset") + ":" + quote(CoinNumOffset.ToString()) + "}";
    }

    //generate the generic JSON data for the game itself.
    public string ConstructJSONString()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        // Comma-joined vectors with no enclosing brackets; REObstacleData places them inside its
        // CoinLocations array. Reading CoinPositions builds the array if needed.
        for (int i = 0; i < CoinPositions.Length; ++i)
        {
            if (i != 0) { str.Append(","); }
            str.Append(REUtility.JSONParsing.Vec3ToJSON(CoinPositions[i]));
        }

        return str.ToString();
    }

    string quote(string str) { return "\"" + str + "\""; }

#endregion
}
