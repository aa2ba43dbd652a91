using UnityEngine;

// One coin of the pool: laid on the track (or on a moving obstacle), spun, pulled by the magnet and picked up.
public class Coin : MonoBehaviour
{
    public int MonetaryValue = 1;
    public bool FromCurve;
    public bool Magnetised;

    private bool m_Active;
    private Vector3 m_Position;
    private Vector3 m_LocalPosition;
    private GameObject m_Parent;

    public bool IsActive
    {
        get { return m_Active; }
    }

    // Where the coin is in the world.
    public Vector3 Position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }

    public void Reset()
    {
        m_Active = false;
        m_Parent = null;
        Magnetised = false;
        FromCurve = false;
        MonetaryValue = 1;
        gameObject.SetActive(false);
    }

    // With a parent, the position is the coin's place on that moving object.
    public void Activate(Vector3 pos, GameObject parentOrNull, int index)
    {
        m_Parent = parentOrNull;
        m_LocalPosition = pos;
        m_Position = parentOrNull != null ? parentOrNull.transform.position + pos : pos;
        transform.position = m_Position;
        Magnetised = false;
        m_Active = true;
        gameObject.SetActive(true);
    }

    public void Deactivate(CoinDestroyReason reason)
    {
        Reset();
    }

    public void UpdateCoin(float dt, Quaternion spin, float spinDegrees)
    {
        if (!m_Active)
        {
            return;
        }
        if (m_Parent != null && !Magnetised)
        {
            m_Position = m_Parent.transform.position + m_LocalPosition;
            transform.position = m_Position;
        }
        transform.rotation = spin;
    }
}
