using UnityEngine;

// The helmet on the rider's head: put on by a double tap, it takes one crash and wears off after its time. Also the magnet's helmet.
public class HelmetController : MonoBehaviour
{
    private GameObject m_Helmet;
    private GameObject m_MagnetHelmet;
    private bool m_Active;

    public void Setup(GameObject helmet, GameObject magnetHelmet, Transform player)
    {
        m_Helmet = helmet;
        m_MagnetHelmet = magnetHelmet;
        Attach(m_Helmet, player);
        Attach(m_MagnetHelmet, player);
        m_Active = false;
    }

    private static void Attach(GameObject item, Transform player)
    {
        item.transform.parent = player;
        item.transform.localPosition = Vector3.zero;
        item.SetActive(false);
    }

    // Uses up one helmet, if the rider has one and isn't wearing one.
    public bool ShowHelmet()
    {
        if (!GameData.CanUseHelmet || GameData.HelmetQuantity <= 0 || m_Active)
        {
            return false;
        }
        GameData.HelmetQuantity--;
        GameData.HelmetTimeRemaining = GameConstants.HelmetLength;
        m_Active = true;
        m_Helmet.SetActive(true);
        GameAudioController.PlayHelmetEquip();
        NMenuManager.Manager.GetMenuPlay().ActivatePowerup(PowerUpType.Helmet, GameConstants.HelmetLength);
        Mission.AddProgressToMissions(MissionType.UseHelmet, 1);
        return true;
    }

    // True when the helmet's time has just run out.
    public bool UpdateHelmet(float dt)
    {
        if (!m_Active)
        {
            return false;
        }
        GameData.HelmetTimeRemaining -= dt;
        if (GameData.HelmetTimeRemaining <= 0)
        {
            HideHelmet();
            return true;
        }
        return false;
    }

    public bool IsActive()
    {
        return m_Active;
    }

    public void HideHelmet()
    {
        m_Active = false;
        m_Helmet.SetActive(false);
    }

    public void ShowMagnetHelmet()
    {
        m_MagnetHelmet.SetActive(true);
    }

    public void HideMagnetHelmet()
    {
        m_MagnetHelmet.SetActive(false);
    }
}
