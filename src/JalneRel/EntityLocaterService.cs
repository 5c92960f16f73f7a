/*
 * Picks the entity under a screen point. A physics ray from the given camera, or the main camera,
 * is cast against only the configured entity layer. It is unbounded unless a distance is given,
 * and the result is the nearest Entity on or above the hit collider, or null on a miss.
 */
using UnityEngine;
using UniRx;

namespace JalneRel
{
    public class EntityLocaterService : IEntityLocaterService
    {
        private readonly LayerMask _entityLayer;

        public EntityLocaterService( LayerMask entityLayer )
        {
            _entityLayer = entityLayer;
        }

        public IEntity GetEntityAtScreenPos( Vector3 screenPos, float? distance = null, Camera camera = null )
        {
            camera = camera ?? Camera.main;
            RaycastHit hit;
            return ( Physics.Raycast( camera.ScreenPointToRay( screenPos ), out hit, distance ?? Mathf.Infinity, _entityLayer ) ? hit.collider.GetComponentInParent<Entity>() : null );
        }
    }
}
