// Stand-in for the Unity engine (UnityEngine): 3D physics queries and triggers. Colliders are boxes and
// capsules placed by their Transform; Physics.Raycast finds the nearest one a ray enters (a ray that starts
// inside a collider does not hit it, as in Unity), and after each physics step OnTriggerEnter(Collider) is
// sent when two colliders, one a trigger and one with a Rigidbody, begin to overlap (by world bounds).
// LineRenderer keeps the positions it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public sealed class Rigidbody : Component { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live { get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>Distance along the ray to where it enters this collider, or null.</summary>
        internal abstract float? Intersect(Ray ray);

        /// <summary>World-space bounds (min, max).</summary>
        internal abstract void Bounds(out Vector3 min, out Vector3 max);

        internal static void BoundsOf(IEnumerable<Vector3> points, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (Vector3 p in points)
            {
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float? Intersect(Ray ray)
        {
            // Slab test in the box's local space (rotation and scale undone).
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction) - center;
            Vector3 d = far - o;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f)
                {
                    if (oo[i] < -half[i] || oo[i] > half[i]) return null;
                    continue;
                }
                float t1 = (-half[i] - oo[i]) / dd[i], t2 = (half[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // Local t is world distance, since d is the local image of a unit world step.
            if (tmax < tmin || tmin < 0) return null;
            return tmin;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            var corners = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                corners.Add(transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            BoundsOf(corners, out min, out max);
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;

        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 scale = transform.lossyScale;
            float[] s = { Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z) };
            r = radius * Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float halfLine = Math.Max(height * s[direction] / 2 - r, 0);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
            Vector3 c = transform.TransformPoint(center);
            Vector3 worldAxis = (transform.rotation * axis).normalized;
            a = c - worldAxis * halfLine;
            b = c + worldAxis * halfLine;
        }

        static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len < 1e-10f ? 0 : Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
            return (p - (a + ab * t)).magnitude;
        }

        internal override float? Intersect(Ray ray)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Func<float, float> dist = t => DistanceToSegment(ray.GetPoint(t), a, b);
            if (dist(0) <= r) return null;
            // The distance to the axis along the ray is convex: find its least value, then the entry
            // point before it by bisection.
            float lo = 0, hi = Math.Max((a - ray.origin).magnitude, (b - ray.origin).magnitude) + r;
            for (int i = 0; i < 100; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (dist(m1) < dist(m2)) hi = m2; else lo = m1;
            }
            float closest = (lo + hi) / 2;
            if (dist(closest) > r) return null;
            float outside = 0, inside = closest;
            for (int i = 0; i < 60; i++)
            {
                float mid = (outside + inside) / 2;
                if (dist(mid) <= r) inside = mid; else outside = mid;
            }
            return inside;
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 e = new Vector3(r, r, r);
            BoundsOf(new[] { a - e, a + e, b - e, b + e }, out min, out max);
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders()
        {
            return EngineHost.SceneObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList();
        }

        /// <summary>
        /// With no mask every layer is searched, so colliders on the Ignore Raycast layer can be
        /// hit, whereas Unity's default (Physics.DefaultRaycastLayers) leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = c.Intersect(ray);
                if (t == null || t.Value > maxDistance || t.Value >= best) continue;
                best = t.Value;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t.Value), distance = t.Value };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Every collider the ray enters, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // No layer mask is applied, so the Ignore Raycast layer is searched too, and the hits
            // come back sorted nearest first, where Unity skips that layer by default and promises
            // no order.
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float? t = c.Intersect(ray);
                if (t != null) hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t.Value), distance = t.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Called by the frame loop after each physics step: sends OnTriggerEnter for new overlaps.</summary>
        internal static void Simulate()
        {
            List<Collider> all = Colliders().ToList();
            // Overlap is tested on world axis-aligned bounds rather than on the box or capsule
            // shapes as in Unity, so a rotated box or a capsule can report an enter while the real
            // shapes are still apart.
            var bounds = all.ToDictionary(c => c, c => { c.Bounds(out Vector3 mn, out Vector3 mx); return (mn, mx); });
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    var (amin, amax) = bounds[a];
                    var (bmin, bmax) = bounds[b];
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    now.Add((a, b));
                }
            // Only OnTriggerEnter is sent. Unity also sends OnTriggerStay and OnTriggerExit, and
            // collision messages for non-trigger pairs, and none of these happen here.
            foreach (var pair in now.ToList())
            {
                if (touching.Contains(pair)) continue;
                SendTrigger(pair.Item1, pair.Item2);
                SendTrigger(pair.Item2, pair.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (!self.Live || !other.Live) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Only active and enabled behaviours receive the message, unlike Unity, which also
            // sends trigger messages to disabled MonoBehaviours.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
                    EngineHost.Send(b, "OnTriggerEnter", other);
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

    }
}
