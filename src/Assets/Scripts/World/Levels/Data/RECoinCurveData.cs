/*
 * Builds the positions of a jump-shaped arc of coins from a start point, a speed, a coin range, a
 * jump type and a centring flag, and keeps subscribed RECoinCurveInstance objects in step with it.
 * Every constructor goes through Init, which stores the values, builds the coin array and attaches
 * to the global coin-settings event. Each setter acts only on a real change. It rebuilds the array
 * first, then removes and re-adds each subscribed set that has meshes, then sends a change
 * notification. ConstructJSONString writes the fields under the keys the JSON constructor reads.
 */
using UnityEngine;
using System.Collections.Generic;
using static REUtility;

public class RECoinCurveData
{
#region Fields

    /// <summary>
    /// Every constructor overwrites this through Init: y is 0.5 from the parameterless constructor,
    /// and 0 from the JSON one when the key is missing.
    /// </summary>
    private Vector3 m_Position = new Vector3(0f, 0.5f, 0f); //Starting Pos
    
    private int m_MinCoins;
    private int m_MaxCoins;
    private float m_CurrentSpeed = GameConstants.MinSpeed;
    private bool m_FromCenter;
    
    private CoinCurveGenerator.JumpType m_JumpType;
    private Vector3[] m_CoinPositions;

    /// <summary>
    /// Editor instances mirroring this data; setters and the global-settings handler walk this list
    /// in order. Copies made by the copy constructor start with an empty list.
    /// </summary>
    public List<RECoinCurveInstance> SubscribedEditorCoinSets = new List<RECoinCurveInstance>();

#endregion

#region Constructors

    public RECoinCurveData()
    {
        // At MinSpeed these defaults lay 6 coins, since the speed term adds (int)(6 * 0.1) = 0.
        Init(new Vector3(0f, 0.5f, 0f), GameConstants.MinSpeed, 6, 12, CoinCurveGenerator.JumpType.STANDARD, false);
    }

    public RECoinCurveData(RECoinCurveData toCopy)
    {
        // Copies values only; the new object builds its own coin array and attaches its own
        // settings handler.
        Init(toCopy.Position, toCopy.m_CurrentSpeed, toCopy.m_MinCoins, toCopy.m_MaxCoins, toCopy.m_JumpType, toCopy.m_FromCenter);
    }

    public RECoinCurveData(SimpleJSON.JSONNode node)
    {
        // Missing keys fall back to zero values, not the parameterless defaults, so a node without
        // MinCoins and MaxCoins yields 0 coins and an empty position array.
        Init(
        JSONParsing.SafeParse(node, "Position", new Vector3(0f,0f,0f)),
        JSONParsing.SafeParse(node, "CurrentSpeed", 0f),
        JSONParsing.SafeParse(node, "MinCoins", 0),
        JSONParsing.SafeParse(node, "MaxCoins", 0),
        ParseJumpType(node),
        JSONParsing.SafeParse(node, "FromCenter", false));
    }

    /// <summary>
    /// Reads JumpType by enum name, the form ConstructJSONString writes; a missing or unrecognised
    /// value makes Enum.Parse throw, and STANDARD is used instead.
    /// </summary>
    CoinCurveGenerator.JumpType ParseJumpType(SimpleJSON.JSONNode node)
    {
        CoinCurveGenerator.JumpType type;
        try
        {
            type = (CoinCurveGenerator.JumpType)System.Enum.Parse(typeof(CoinCurveGenerator.JumpType), node["JumpType"].Value);
        }
        catch(System.Exception)
        {
            type = CoinCurveGenerator.JumpType.STANDARD;
        }
        return type;
    }

    /// <summary>
    /// Shared by all constructors; builds the array before attaching OnGlobalCoinSettingsChanged,
    /// so later global coin-setting changes rebuild this arc.
    /// </summary>
    void Init(Vector3 pos, float currentSpeed, int minCoins, int maxCoins, CoinCurveGenerator.JumpType jumpType, bool fromCenter)
    {
        m_Position = pos;
        m_CurrentSpeed = currentSpeed;
        m_MinCoins = minCoins;
        m_MaxCoins = maxCoins;
        m_JumpType = jumpType;
        m_FromCenter = fromCenter;

        UpdateCoinPositions();
        RESettings.OnCoinSettingsChanged += OnGlobalCoinSettingsChanged;
    }

#endregion

#region Properties

    public CoinCurveGenerator.JumpType JumpType
    {
        get { return m_JumpType; }
        // Order matters: positions are rebuilt before subscribed sets with meshes are removed and
        // re-added at Position, so the array is already current when each is re-added; sets
        // without meshes are skipped but still get OnJumpTypeChanged.
        set
        {
            if (m_JumpType != value)
            {
                m_JumpType = value;
                UpdateCoinPositions();
                
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i) {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) { 
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnJumpTypeChanged();
            }
        }
    }

    public Vector3 Position
    {
        get { return m_Position; }
        // Same rebuild-then-re-add sequence as JumpType; subscribers are then told the new
        // position.
        set
        {
            if (m_Position != value)
            {
                m_Position = value;
                UpdateCoinPositions();
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
                {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) {
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnPositionChanged();
            }
        }
    }

    public float CurrentSpeed
    {
        get { return m_CurrentSpeed; }
        // Speed drives both the jump length and the coin count, so a change rebuilds the array;
        // subscribers hear of it through the position-changed callback.
        set
        {
            if (m_CurrentSpeed != value)
            {
                m_CurrentSpeed = value;
                UpdateCoinPositions();
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
                {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) { 
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnPositionChanged();
            }
        }
    }

    public int MinCoins
    {
        get { return m_MinCoins; }
        // MinCoins is the base count and the low end of the speed-scaled range; a change rebuilds
        // and re-adds like the other setters.
        set
        {
            if (m_MinCoins != value)
            {
                m_MinCoins = value;
                UpdateCoinPositions();
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
                {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) { 
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnPositionChanged();
            }
        }
    }

    public int MaxCoins
    {
        get { return m_MaxCoins; }
        // MaxCoins only enters the count through the difference MaxCoins - MinCoins.
        set
        {
            if (m_MaxCoins != value)
            {
                m_MaxCoins = value;
                UpdateCoinPositions();
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
                {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) { 
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnPositionChanged();
            }
        }
    }

    public bool FromCenter
    {
        get { return m_FromCenter; }
        // Switches between starting at Position and starting half a jump behind it; rebuilds,
        // re-adds, then sends OnFromCenterChanged.
        set
        {
            if (m_FromCenter != value)
            {
                m_FromCenter = value;
                UpdateCoinPositions();
                for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
                {
                    if (SubscribedEditorCoinSets[i].CoinMeshes != null) { 
                        SubscribedEditorCoinSets[i]._RemoveFromScene();
                        SubscribedEditorCoinSets[i]._AddToScene(null, Position);
                    }
                }
                OnFromCenterChanged();
            }
        }
    }

    public Vector3[] CoinPositions
    {
        get
        {
            // Builds the array on demand if it is still null; otherwise returns the cached array
            // itself, which callers then share.
            if (m_CoinPositions == null) { UpdateCoinPositions(); }

            return m_CoinPositions;
        }
    }

#endregion

#region Event Handling

    void OnJumpTypeChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnJumpTypeChanged(m_JumpType);
        }
    }

    void OnPositionChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnCoinSetDataPositionChanged(m_Position);
        }
    }

    void OnFromCenterChanged()
    {
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            SubscribedEditorCoinSets[i].OnFromCenterChanged(m_FromCenter);
        }
    }

    /// <summary>
    /// Runs when RESettings raises OnCoinSettingsChanged; repeats the setter sequence of rebuild
    /// then re-add, and reports through OnPositionChanged.
    /// </summary>
    void OnGlobalCoinSettingsChanged()
    {
        UpdateCoinPositions();
        for (int i = 0; i < SubscribedEditorCoinSets.Count; ++i)
        {
            if (SubscribedEditorCoinSets[i].CoinMeshes != null) {
                SubscribedEditorCoinSets[i]._RemoveFromScene();
                SubscribedEditorCoinSets[i]._AddToScene(null, Position);
            }
        }
        OnPositionChanged();
    }

#endregion

#region Lay Coins

    void UpdateCoinPositions()
    {
        int coins = m_MinCoins;
        float beginModifier = 0.0f;
        float endModifier = 0.0f;
        // Base jump length is speed times 25, then scaled by the jump type's length constant
        // below.
        float jumpDist = m_CurrentSpeed * 25;
        float midOffset = GameConstants.CoinCurveHeightJump;
        Vector3 currentPos = Position;
        
        // STANDARD, RAMP and SPRING each pick their own length and height constants; any other
        // value keeps speed * 25 and CoinCurveHeightJump. Both modifiers stay 0 on every path
        // here.
        if (m_JumpType == CoinCurveGenerator.JumpType.STANDARD)
        {
            jumpDist *= GameConstants.CoinCurveLengthJump;
            midOffset = GameConstants.CoinCurveHeightJump;
            beginModifier = 0;
            endModifier = 0;
        }
        else if (m_JumpType == CoinCurveGenerator.JumpType.RAMP)
        {
            jumpDist *= GameConstants.CoinCurveLengthRamp;
            midOffset = GameConstants.CoinCurveHeightRamp;
        }
        else if (m_JumpType == CoinCurveGenerator.JumpType.SPRING)
        {
            jumpDist *= GameConstants.CoinCurveLengthSpring;
            midOffset = GameConstants.CoinCurveHeightSpring;
        }

        if (FromCenter)
        {
            // Moves the start back along z by half the jump so Position sits at the middle of the
            // arc. Example: a jumpDist of 10 from z 0 puts the start at z -5 and the end at z 5.
            currentPos -= Vector3.forward * (jumpDist / 2f);
        }

        //if speed is not at base, coins amount is increased
        coins += (int)((m_MaxCoins - m_MinCoins) * (2.5f * (m_CurrentSpeed - GameConstants.MinSpeed) + 0.1f));

        // The count formula above adds (MaxCoins - MinCoins) * (2.5 * (speed - MinSpeed) + 0.1),
        // truncated toward zero. Example with 6 and 12: MinSpeed adds (int)0.6 = 0 for 6 coins,
        // and MinSpeed + 0.2 adds (int)3.6 = 3 for 9 coins. A negative count gives an empty array,
        // and the loop does not run.
        m_CoinPositions = new Vector3[Mathf.Max(coins, 0)];

        Vector3[] points = new Vector3[4];
        // Four control points: the start; the end, jumpDist ahead on z; and two inner points at
        // 33% and 66% of the straight line, raised by midOffset to give the arc height.
        points[0] = currentPos;
        points[3] = currentPos + new Vector3(0f, 0f, jumpDist);
        points[1] = Vector3.Lerp(points[0], points[3], 0.33f) + new Vector3(0f, midOffset, 0f);
        points[2] = Vector3.Lerp(points[0], points[3], 0.66f) + new Vector3(0f, midOffset, 0f);

        // Spreads parameters evenly from beginModifier to 1 - endModifier. Example: 6 coins give
        // step 0.2 and parameters 0, 0.2, ..., 1.0 passed to AVUtility.Bezier. A single coin gets
        // step 0, which avoids dividing by zero.
        float step = coins > 1 ? (1.0f - (beginModifier + endModifier)) / (coins - 1) : 0f;

        for (int i = 0; i < coins; i++)
        {
            m_CoinPositions[i] = AVUtility.Bezier(points, i * step + beginModifier);
        }
    }
    
#endregion

#region Generate JSON

    public string ConstructJSONString()
    {
        // Every value except Position is written as a quoted string made by its ToString; JumpType
        // is written by enum name so ParseJumpType can read it back.
        return "{" + quote("Position") + ":" + JSONParsing.Vec3ToJSON(Position) + "," +
        quote("CurrentSpeed") + ":" + quote(m_CurrentSpeed.ToString()) + "," +
        quote("MinCoins") + ":" + quote(m_MinCoins.ToString()) + "," +
        quote("MaxCoins") + ":" + quote(m_MaxCoins.ToString()) + "," +
        quote("JumpType") + ":" + quote(m_JumpType.ToString()) + "," +
        quote("FromCenter") + ":" + quote(m_FromCenter.ToString()) + "}";
    }

    string quote(string str) { return "\"" + str + "\""; }

#endregion
}
