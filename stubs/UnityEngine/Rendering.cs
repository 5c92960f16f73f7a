// Stand-in for the engine: Renderer (bounds, visibility from the main camera), Camera (orthographic), Bounds, Plane, Ray, GeometryUtility, Gizmos.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
        public void Encapsulate(Bounds b) => SetMinMax(Vector3.Min(min, b.min), Vector3.Max(max, b.max));
        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }
        public bool IntersectRay(Ray ray, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            for (var i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            distance = Math.Max(near, 0);
            return true;
        }
        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }

    public struct Ray
    {
        Vector3 directionValue;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; directionValue = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }
    }

    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far; normals point inside.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // The six planes always bound an orthographic box, even when orthographic is false.
            // Unity builds a perspective frustum in that case. ScreenToWorldPoint and
            // WorldToScreenPoint below likewise always use the orthographic mapping.
            var t = camera.transform;
            Vector3 p = t.position, r = t.right, u = t.up, f = t.forward;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(r, p - r * w), new Plane(-r, p + r * w), new Plane(u, p - u * h), new Plane(-u, p + u * h),
                new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
            };
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var plane in planes)
            {
                var n = plane.normal; var e = bounds.extents;
                var far = bounds.center + new Vector3(n.x >= 0 ? e.x : -e.x, n.y >= 0 ? e.y : -e.y, n.z >= 0 ? e.z : -e.z);
                if (plane.GetDistanceToPoint(far) < 0) return false;
            }
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 16f / 9f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>720 pixels high; the width follows the aspect.</summary>
        public int pixelHeight => 720;
        /// <summary>
        /// In Unity, pixelHeight and pixelWidth report the camera's actual screen or render-target
        /// size. In this stub they are always 720 high and 720 × aspect wide, for example 1280 at
        /// 16:9, so every screen coordinate falls in that space.
        /// </summary>
        public int pixelWidth => (int)Math.Round(pixelHeight * aspect);
        /// <summary>
        /// Unity's Camera.main returns the first enabled camera tagged MainCamera. This stub
        /// ignores tags and returns the first active, enabled Camera that Scene.All lists.
        /// </summary>
        public static Camera main => Scene.All<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);

        /// <summary>Orthographic: x, y in pixels, z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var h = orthographicSize;
            var local = new Vector3((position.x / pixelWidth * 2 - 1) * h * aspect, (position.y / pixelHeight * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = orthographicSize;
            return new Vector3((local.x / (h * aspect) + 1) / 2 * pixelWidth, (local.y / h + 1) / 2 * pixelHeight, local.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }
    }

    public class Renderer : Component
    {
        /// <summary>Host: the size of what is drawn, before the transform's scale.</summary>
        public Vector3 size;
        [field: NonSerialized] public bool isVisible { get; private set; }
        public Bounds bounds
        {
            // Unity's renderer bounds enclose the drawn geometry after rotation. This stub ignores
            // rotation and centres the box on the transform position, so a rotated renderer keeps
            // its unrotated box.
            get { var s = transform.lossyScale; return new Bounds(transform.position, Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)))); }
        }

        internal static void UpdateVisibility()
        {
            var camera = Camera.main;
            var planes = camera == null ? null : GeometryUtility.CalculateFrustumPlanes(camera);
            foreach (var r in Scene.All<Renderer>().ToList())
            {
                var visible = planes != null && r.gameObject.activeInHierarchy && GeometryUtility.TestPlanesAABB(planes, r.bounds);
                if (visible == r.isVisible || r.destroyed) continue;
                r.isVisible = visible;
                Scene.SendToObject(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// In Unity this draws a wireframe box in the Scene view. Here the body is empty and
        /// nothing is drawn.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
