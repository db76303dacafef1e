// Stand-in for the engine's (Unity's) physics: rays against enabled box colliders, filtered by
// layer mask, nearest first; the host sends OnCollisionEnter when two boxes start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collider : Behaviour
    {
        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Slab test in the box's own space; a ray that starts inside does not hit.</summary>
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f)
                {
                    if (Math.Abs(oa[i]) > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin > tmax || tmin < 0) return false;
            distance = tmin;
            return true;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2);
                Vector3 w = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static IEnumerable<Collider> Live()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.destroyed);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            foreach (Collider c in Live().ToList())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(ray, out float d) && d <= best)
                {
                    best = d;
                    hit.collider = c;
                    hit.point = ray.origin + ray.direction * d;
                }
            }
            return hit.collider != null;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        internal static void SendCollisions()
        {
            List<Collider> all = Live().ToList();
            List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
            foreach (Collider c in all)
            {
                c.Bounds(out Vector3 mn, out Vector3 mx);
                mins.Add(mn);
                maxs.Add(mx);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].gameObject == all[j].gameObject) continue;
                    // Compares world-axis-aligned boxes around each collider, so rotated boxes can
                    // count as touching when their shapes do not; Unity tests the real shapes and
                    // needs a Rigidbody on one side.
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
                    now.Add((all[i], all[j]));
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (touching.Contains((a, b))) continue;
                Send(a.gameObject, b.gameObject);
                Send(b.gameObject, a.gameObject);
            }
            touching = now;
        }

        static void Send(GameObject to, GameObject other)
        {
            if (to == null || other == null) return;
            foreach (MonoBehaviour mb in to.components.OfType<MonoBehaviour>().ToList())
            {
                // Disabled scripts are skipped here; Unity sends collision messages to disabled
                // scripts too.
                if (mb.enabled && !mb.destroyed) Host.Call(mb, "OnCollisionEnter", new Collision { gameObject = other });
            }
        }
    }
}
