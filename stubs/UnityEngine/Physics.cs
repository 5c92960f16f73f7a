// Stand-in for the engine: 3D colliders' bounds for Physics.Raycast, layers.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal virtual Bounds LocalBox => new Bounds();
        public Bounds bounds
        {
            get
            {
                var box = LocalBox;
                var result = new Bounds(transform.TransformPoint(box.center), Vector3.zero);
                for (var i = 0; i < 8; i++)
                {
                    var e = box.extents;
                    var corner = box.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    result.Encapsulate(new Bounds(transform.TransformPoint(corner), Vector3.zero));
                }
                return result;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Nearest collider on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var best = float.PositiveInfinity;
            foreach (var c in Scene.All<Collider>().Where(c => c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0))
                if (c.bounds.IntersectRay(ray, out var d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c };
                }
            return hitInfo.collider != null;
        }
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
