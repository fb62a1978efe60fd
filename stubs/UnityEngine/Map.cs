// Stand-in for the Unity engine (UnityEngine): what the world map rests on. Rays from a camera,
// raycasts against the scene's BoxColliders (axis-aligned boxes), and the OnMouseUpAsButton message
// that Unity sends to the collider under a tap (pressed and released over the same collider).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the ray to where it enters this collider, or null if it misses.</summary>
        internal virtual float? Intersect(Ray ray) { return null; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override float? Intersect(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, c.z - Math.Abs(s.z) / 2 };
            float[] max = { c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2, c.z + Math.Abs(s.z) / 2 };
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            return near;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every enabled collider of an active object the ray passes through, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject g in EngineHost.SceneObjects().Where(g => g.activeInHierarchy))
                foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled))
                {
                    float? t = c.Intersect(ray);
                    if (t.HasValue) hits.Add(new RaycastHit { collider = c, distance = t.Value, point = ray.origin + ray.direction * t.Value });
                }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public static class CameraProjection
    {
        // The point of the view's plane at depth z under the screen point, and the view direction there.
        static Vector3 ViewPoint(Camera camera, Vector3 screen, out Vector3 direction)
        {
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            Transform t = camera.transform;
            Quaternion rot = t.rotation;
            if (camera.orthographic)
            {
                direction = rot * Vector3.forward;
                return t.position + rot * new Vector3(nx * camera.orthographicSize * camera.aspect, ny * camera.orthographicSize, 0f);
            }
            float tan = (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0);
            direction = (rot * new Vector3(nx * tan * camera.aspect, ny * tan, 1f)).normalized;
            return t.position;
        }

        public static Ray ScreenPointToRay(this Camera camera, Vector3 position)
        {
            Vector3 origin = ViewPoint(camera, position, out Vector3 direction);
            return new Ray(origin, direction);
        }

        public static Vector3 ScreenToWorldPoint(this Camera camera, Vector3 position)
        {
            Vector3 origin = ViewPoint(camera, position, out Vector3 direction);
            return camera.orthographic ? origin + direction * position.z : origin + direction * (position.z / Vector3.Dot(direction, camera.transform.rotation * Vector3.forward));
        }
    }

    /// <summary>Sends OnMouseUpAsButton, once a frame before Update, as Unity does.</summary>
    internal static class MouseEvents
    {
        static Collider pressed;

        static Collider UnderMouse()
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            return Physics.RaycastAll(camera.ScreenPointToRay(Input.mousePosition)).Select(h => h.collider).FirstOrDefault();
        }

        internal static void Process()
        {
            if (Input.GetMouseButtonDown(0)) pressed = UnderMouse();
            if (Input.mouseHeld || pressed == null) return;
            Collider released = UnderMouse(), target = pressed;
            pressed = null;
            if (released != target || target.destroyed) return;
            foreach (MonoBehaviour b in target.gameObject.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                EngineHost.Send(b, "OnMouseUpAsButton");
        }

        internal static void Reset() { pressed = null; }
    }
}
