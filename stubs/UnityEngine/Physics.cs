// Stand-in for Unity's physics (Unity engine, not rebuilt): colliders with a position and size on
// layers, Physics.OverlapSphere and Raycast, and OnTriggerEnter/Stay/Exit between overlapping
// colliders during the frame step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>Every collider made, so a physics query need not walk all objects.</summary>
        internal static readonly List<Collider> Made = new List<Collider>();
        public Collider() { Made.Add(this); }
        public bool isTrigger { get; set; }
        /// <summary>
        /// The box sits at the transform position and ignores rotation; Unity's bounds follow the
        /// collider's rotated shape.
        /// </summary>
        public Bounds bounds { get { Vector3 e = Extents; return new Bounds(transform.position, e * 2); } }
        /// <summary>Half size in world units along each axis.</summary>
        internal virtual Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, Vector3.one * 0.5f); } }
        internal bool Live { get { return !IsDestroyed && gameObject.activeInHierarchy; } }

        internal protected override void CopyEngineState(Component clone, System.Func<object, object> map)
        {
            var c = (Collider)clone; c.isTrigger = isTrigger;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, size * 0.5f); } }
        internal protected override void CopyEngineState(Component clone, System.Func<object, object> map)
        {
            base.CopyEngineState(clone, map); ((BoxCollider)clone).size = size;
        }
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// A sphere becomes an axis-aligned cube: radius 0.5 at scale (1,2,1) gives extents 1 on
        /// every axis, where Unity tests the true sphere.
        /// </summary>
        internal override Vector3 Extents { get { Vector3 s = transform.lossyScale; return Vector3.one * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
        internal protected override void CopyEngineState(Component clone, System.Func<object, object> map)
        {
            base.CopyEngineState(clone, map); ((SphereCollider)clone).radius = radius;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; }
        public Vector3 size { get; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> All()
        {
            Collider.Made.RemoveAll(c => c.IsDestroyed);
            return Collider.Made.Where(c => c.Live).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
                .Where(c =>
                {
                    Bounds b = c.bounds;
                    Vector3 closest = Vector3.Max(b.min, Vector3.Min(position, b.max));
                    return (closest - position).sqrMagnitude <= radius * radius;
                }).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayBox(origin, dir, c.bounds, out float d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * d };
                }
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.MaxValue, DefaultRaycastLayers); }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist)
        {
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) { dist = 0; return false; }
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) { dist = 0; return false; }
            }
            // An origin inside a box hits it at distance 0; Unity's raycasts do not detect a
            // collider that contains the ray's start.
            dist = tmin;
            return true;
        }

        internal static void ResetContacts() { contacts.Clear(); Collider.Made.Clear(); }

        /// <summary>One physics step: trigger messages between overlapping colliders, one of them a trigger.</summary>
        internal static void Simulate()
        {
            Collider[] all = All().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Sweep along x: boxes sorted by their left edge; a pair keeps the order of `all`.
            Bounds[] box = all.Select(c => c.bounds).ToArray();
            int[] order = Enumerable.Range(0, all.Length).OrderBy(k => box[k].min.x).ToArray();
            for (int s = 0; s < order.Length; s++)
                for (int t = s + 1; t < order.Length; t++)
                {
                    int i = System.Math.Min(order[s], order[t]), j = System.Math.Max(order[s], order[t]);
                    if (box[order[t]].min.x > box[order[s]].max.x) break;
                    Collider a = all[i], b = all[j];
                    // Pairs need no Rigidbody here, while Unity sends trigger messages only when
                    // one of the pair has one; no collision messages are sent either.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !box[i].Intersects(box[j])) continue;
                    now.Add((a, b));
                }
            foreach (var p in now)
            {
                string msg = contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p.Item1, p.Item2, msg);
                Send(p.Item2, p.Item1, msg);
            }
            foreach (var p in contacts)
                if (!now.Contains(p)) { Send(p.Item1, p.Item2, "OnTriggerExit"); Send(p.Item2, p.Item1, "OnTriggerExit"); }
            contacts = now;
        }
        static void Send(Collider self, Collider other, string message)
        {
            if (!self.Live || !other.Live) return;
            // Only active and enabled behaviours get the message; Unity also sends trigger
            // messages to disabled MonoBehaviours.
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, message, other);
        }
    }

    public struct RaycastHit2D { public Collider2D collider { get; } }
    public struct Ray2D { public Vector2 origin { get; } public Vector2 direction { get; } public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction; } }
    public class Collider2D : Component { }
    public static class Physics2D
    {
        /// <summary>The game has no 2D colliders, so a 2D ray meets nothing.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return default(RaycastHit2D); }
    }
}
