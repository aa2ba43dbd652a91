using UnityEngine;

// A part of a tile's model that a crash knocks over; set back up when the tile is used again.
public class AGBreakableObject : MonoBehaviour
{
    private Vector3 m_StartPosition;
    private Quaternion m_StartRotation;
    private bool m_HasStart;

    public void ResetPosition()
    {
        if (!m_HasStart)
        {
            m_StartPosition = transform.localPosition;
            m_StartRotation = transform.localRotation;
            m_HasStart = true;
        }
        transform.localPosition = m_StartPosition;
        transform.localRotation = m_StartRotation;
        gameObject.SetActive(true);
    }
}
