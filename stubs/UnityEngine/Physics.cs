// Stand-in for Unity's engine (UnityEngine): colliders, Physics.RaycastAll (oriented boxes) and Physics2D.OverlapPointAll. Written for this game's calls; no physics simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        // Colliders carry their own enabled flag (they are not Behaviours).
        public bool enabled { get; set; } = true;
    }

    // A box of size around center (local units), placed by its transform's position, rotation and lossyScale.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    // Treated as the same unit cube; its hits also report textureCoord = (local.x + 0.5, local.y + 0.5),
    // as a Unity quad's UVs would.
    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Vector2 textureCoord;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity); }

        // Every hit along the ray, in no particular order. A ray starting inside a box hits it at distance 0.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                if (!(c is BoxCollider) && !(c is MeshCollider)) continue;
                RaycastHit hit;
                if (HitBox(c, ray, out hit) && hit.distance <= maxDistance) hits.Add(hit);
            }
            return hits.ToArray();
        }

        // Slab test in the box's rotated (unscaled) space, so distances stay world distances.
        static bool HitBox(Collider c, Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = c.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 scale = t.lossyScale;
            BoxCollider box = c as BoxCollider;
            Vector3 size = box != null ? Vector3.Scale(box.size, scale) : scale;
            Vector3 o = inv * (ray.origin - t.position) - (box != null ? Vector3.Scale(box.center, scale) : Vector3.zero);
            Vector3 d = inv * ray.direction;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            float[] half = { Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f, Math.Abs(size.z) * 0.5f };
            const float eps = 1e-5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f)
                {
                    if (Math.Abs(oo[i]) > half[i] + eps) return false;
                    continue;
                }
                float t1 = (-half[i] - oo[i]) / dd[i], t2 = (half[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin > tmax + eps || tmax < 0f) return false;
            float dist = Math.Max(tmin, 0f);
            hit.collider = c;
            hit.distance = dist;
            hit.point = ray.GetPoint(dist);
            if (c is MeshCollider)
            {
                Vector3 local = o + d * dist;
                float u = scale.x != 0f ? local.x / scale.x + 0.5f : 0.5f;
                float v = scale.y != 0f ? local.y / scale.y + 0.5f : 0.5f;
                hit.textureCoord = new Vector2(Mathf.Clamp01(u), Mathf.Clamp01(v));
            }
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 p) { return false; }

        // The point in the collider's rotated space, relative to its transform position (not scaled).
        internal static Vector2 Local(Component c, Vector2 p)
        {
            Transform t = c.transform;
            Vector3 pos = t.position;
            return Quaternion.Inverse(t.rotation) * (new Vector3(p.x, p.y, pos.z) - pos);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector2 l = Local(this, p);
            return Math.Abs(l.x - offset.x * s.x) <= Math.Abs(size.x * s.x) * 0.5f
                && Math.Abs(l.y - offset.y * s.y) <= Math.Abs(size.y * s.y) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector2 l = Local(this, p);
            Vector2 c = new Vector2(offset.x * s.x, offset.y * s.y);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (l - c).sqrMagnitude <= r * r;
        }
    }

    public static class Physics2D
    {
        // Enabled 2D colliders on active objects that contain the point (XY plane).
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                if (c.Contains(point)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
