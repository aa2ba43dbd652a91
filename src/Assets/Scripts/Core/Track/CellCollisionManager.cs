/*
 * Draws each of a cell's collision areas as a wireframe box in the Unity editor. Every gizmo pass
 * first clamps the areas' fields through ForceConstraints. It then turns each area's normalized
 * length range and its lean range into two corner points offset from the object's position. Both
 * corners are rotated by the object's rotation around that position, and the twelve box edges are
 * traced between them.
 */
using UnityEngine;

public class CellCollisionManager : MonoBehaviour
{
    public CellCollisionArea[] CollisionAreas;

    public void OnDrawGizmos()
    {
        this.ForceConstraints();
        if (this.CollisionAreas != null)
        {
            foreach (CellCollisionArea area in this.CollisionAreas)
            {
                // Length 0 maps to z = +19.995 and length 1 to z = -19.995, so a LengthStart of
                // 0.25 gives a z of about 9.997 before rotation.
                float min = 19.995f;
                float max = -19.995f;
                // Lean is negated onto x. The first corner sits at y 0 and the second at y 0.6,
                // which sets the box height.
                Vector3 tl = new Vector3(-area.LeanStart, 0, Mathf.Lerp(min, max, area.LengthStart)) + base.transform.position;
                tl = RotateAroundPoint(tl, base.transform.position, base.transform.rotation);
                Vector3 br = new Vector3(-area.LeanEnd, 0.6f, Mathf.Lerp(min, max, area.LengthEnd)) + base.transform.position;
                br = RotateAroundPoint(br, base.transform.position, base.transform.rotation);
                area.color = new Color(1f, 1f, 0f);
                Gizmos.color = area.color;
                // The first four lines draw the bottom rectangle at tl.y, the next four draw the
                // top rectangle at br.y, and the last four draw the vertical edges.
                Gizmos.DrawLine(new Vector3(tl.x, tl.y, tl.z), new Vector3(tl.x, tl.y, br.z));
                Gizmos.DrawLine(new Vector3(tl.x, tl.y, br.z), new Vector3(br.x, tl.y, br.z));
                Gizmos.DrawLine(new Vector3(br.x, tl.y, br.z), new Vector3(br.x, tl.y, tl.z));
                Gizmos.DrawLine(new Vector3(br.x, tl.y, tl.z), new Vector3(tl.x, tl.y, tl.z));
                Gizmos.DrawLine(new Vector3(tl.x, br.y, tl.z), new Vector3(tl.x, br.y, br.z));
                Gizmos.DrawLine(new Vector3(tl.x, br.y, br.z), new Vector3(br.x, br.y, br.z));
                Gizmos.DrawLine(new Vector3(br.x, br.y, br.z), new Vector3(br.x, br.y, tl.z));
                Gizmos.DrawLine(new Vector3(br.x, br.y, tl.z), new Vector3(tl.x, br.y, tl.z));
                Gizmos.DrawLine(new Vector3(tl.x, tl.y, tl.z), new Vector3(tl.x, br.y, tl.z));
                Gizmos.DrawLine(new Vector3(br.x, tl.y, tl.z), new Vector3(br.x, br.y, tl.z));
                Gizmos.DrawLine(new Vector3(tl.x, tl.y, br.z), new Vector3(tl.x, br.y, br.z));
                Gizmos.DrawLine(new Vector3(br.x, tl.y, br.z), new Vector3(br.x, br.y, br.z));
            }
        }
    }
    private Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
    {
        // Rotates the point's offset from the pivot, then adds the pivot back.
        return angle * (point - pivot) + pivot;
    }

    /// <summary>
    /// Clamps LengthStart and LengthEnd into 0..1 and LeanStart and LeanEnd into -1.5..1.5, and
    /// writes the results back into the serialized areas. Start and end are not ordered against
    /// each other.
    /// </summary>
    private void ForceConstraints()
    {
        if (this.CollisionAreas != null)
        {
            foreach (CellCollisionArea area in this.CollisionAreas)
            {
                if (area.LengthStart < 0f)
                {
                    area.LengthStart = 0f;
                }
                if (area.LengthStart > 1f)
                {
                    area.LengthStart = 1f;
                }
                if (area.LengthEnd > 1f)
                {
                    area.LengthEnd = 1f;
                }
                if (area.LengthEnd < 0f)
                {
                    area.LengthEnd = 0f;
                }
                if (area.LeanStart < -1.5f)
                {
                    area.LeanStart = -1.5f;
                }
                if (area.LeanEnd > 1.5f)
                {
                    area.LeanEnd = 1.5f;
                }
                if (area.LeanStart > 1.5f)
                {
                    area.LeanStart = 1.5f;
                }
                if (area.LeanEnd < -1.5f)
                {
                    area.LeanEnd = -1.5f;
                }
            }
        }
    }
}
