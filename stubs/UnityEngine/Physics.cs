// Stand-in for Unity's physics queries (UnityEngine: Collider, BoxCollider, RaycastHit, Physics): rays and spheres against the world boxes of the active colliders; no simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        // The world box around the collider's box as its transform places it: the box's half sizes, turned, give the extents.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 half = Vector3.Scale(t.lossyScale, LocalSize * 0.5f);
                Quaternion q = t.rotation;
                Vector3 x = q * new Vector3(half.x, 0f, 0f), y = q * new Vector3(0f, half.y, 0f), z = q * new Vector3(0f, 0f, half.z);
                Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                return new Bounds(t.TransformPoint(LocalCenter), extents * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static bool Usable(Collider c, int layerMask)
        {
            return c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.gameObject.activeInHierarchy;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // As in Unity, a collider that holds the ray's origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider col in PlayerLoop.Colliders)
            {
                if (!Usable(col, layerMask)) continue;
                Bounds b = col.bounds;
                float d;
                // The ray meets each collider's axis-aligned world box. The hit point and the
                // normal from FaceNormal therefore lie on that box, unlike Unity, which tests the
                // collider's own turned shape.
                if (b.Contains(origin) || !b.IntersectRay(origin, direction, out d) || d > best) continue;
                best = d;
                found = true;
                Vector3 point = origin + direction.normalized * d;
                hitInfo = new RaycastHit { point = point, distance = d, collider = col, normal = FaceNormal(b, point) };
            }
            return found;
        }

        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 local = p - b.center, e = b.extents;
            float dx = e.x - Mathf.Abs(local.x), dy = e.y - Mathf.Abs(local.y), dz = e.z - Mathf.Abs(local.z);
            if (dy <= dx && dy <= dz) return local.y >= 0 ? Vector3.up : Vector3.down;
            if (dx <= dz) return local.x >= 0 ? Vector3.right : Vector3.left;
            return local.z >= 0 ? Vector3.forward : Vector3.back;
        }

        public static bool CheckSphere(Vector3 position, float radius)
        {
            foreach (Collider col in PlayerLoop.Colliders)
            {
                if (!Usable(col, DefaultRaycastLayers)) continue;
                Bounds b = col.bounds;
                // The sphere is measured against the nearest point of the axis-aligned world box,
                // unlike Unity, which tests the collider's own shape, so a turned box reaches
                // further here.
                Vector3 nearest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                if ((nearest - position).sqrMagnitude <= radius * radius) return true;
            }
            return false;
        }
    }
}
