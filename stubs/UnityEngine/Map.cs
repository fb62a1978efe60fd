// Stand-in for the Unity engine (UnityEngine): what the world map rests on. Rays from a camera (the
// raycasts are in Physics.cs), and the OnMouseUpAsButton message that Unity sends to the collider under a
// tap (pressed and released over the same collider).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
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
