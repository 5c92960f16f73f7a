/*
 * Finds the entity at a screen position, with an optional distance and camera.
 */
using UnityEngine;

namespace JalneRel
{
   public interface IEntityLocaterService
   {
      IEntity GetEntityAtScreenPos(Vector3 screenPos, float? distance = null, Camera camera = null);
   }
}
