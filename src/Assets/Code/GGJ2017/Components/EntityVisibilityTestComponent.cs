/*
 * Answers whether an entity's renderer bounds intersect the main camera's view frustum, for
 * callers that hold an entity rather than its renderer.
 */
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public class EntityVisibilityTestComponent : MonoSubscriberBase, IEntityVisibilityTestComponent
    {
        public bool IsEntityVisible(IEntity entity)
        {
            var bounds = entity.InjectFunc(GetBounds());
            // Entities without an IRendererComponent can't run the function, so they count as not
            // visible.
            if (!bounds.CanExecute) return false;

            // The planes are recomputed on every call, so the test follows the camera's current
            // pose.
            var planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            return GeometryUtility.TestPlanesAABB(planes, bounds.Execute());
        }

        private System.Func<IRendererComponent, Bounds> GetBounds()
        {
            return (rendererComponent) => rendererComponent.Bounds;
        }
    }
}
