/*
 * Holds one coin's editor position and passes each actual change to every subscribed
 * RECoinInstance; its JSON form is just the position vector.
 */
using UnityEngine;
using System.Collections.Generic;

public class RECoinData
{
#region Fields

    private Vector3 m_Position = new Vector3(0f, 0.5f, 0f);
    public List<RECoinInstance> SubscribedEditorCoins = new List<RECoinInstance>();

#endregion

#region Constructors

    public RECoinData()
    {
    }

    /// <summary>
    /// Copies only the position; the subscriber list of the copy starts empty.
    /// </summary>
    public RECoinData(RECoinData toCopy)
    {
        m_Position = toCopy.m_Position;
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
                OnPositionChanged();
            }
        }
    }

#endregion

#region Event Handling

    void OnPositionChanged()
    {
        for (int i = 0; i < SubscribedEditorCoins.Count; ++i)
        {
            SubscribedEditorCoins[i].OnCoinDataPositionChanged(m_Position);
        }
    }

#endregion

#region Generate JSON

    public string ConstructJSONString()
    {
        // Writes the bare vector with no key; the caller places it.
        return REUtility.JSONParsing.Vec3ToJSON(Position);
    }

#endregion
}
