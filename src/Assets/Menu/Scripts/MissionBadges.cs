using UnityEngine;

// The badge shown for each mission rank (levels 1-100).
public class MissionBadges
{
    private const int MAX_LEVEL = 100;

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
        return (GameObject)Resources.Load("Missions/Badges/Badge " + Mathf.Clamp(level, 1, MAX_LEVEL));
    }
}
