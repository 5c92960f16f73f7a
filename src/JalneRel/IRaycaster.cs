/*
 * Casts a ray and reports a hit; by default the distance is unlimited, Unity's default layers are
 * used and the global trigger setting applies.
 */
using UnityEngine;

namespace JalneRel
{
   public interface IRaycaster
   {
      bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = Physics.DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal);
   }
}
