/*
 * Hands out badge prefabs for mission levels through one lazily made shared instance, loading each
 * from Resources by its level number.
 */
using UnityEngine;

// The badge shown for each mission rank.
public class MissionBadges
{
    private static MissionBadges m_Instance;

    public static MissionBadges Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new MissionBadges();
            }
            return m_Instance;
        }
    }

    public GameObject GetBadgeAtLevel(int level)
    {
        // Level 3 loads "Missions/Badges/Badge 3".
        return (GameObject)Resources.Load("Missions/Badges/Badge " + level);
    }
}
