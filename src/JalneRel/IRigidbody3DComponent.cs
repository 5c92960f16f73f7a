/*
 * Exposes a 3D body's velocity read-only; force or a velocity delta changes it.
 */
using UniRx;
using UnityEngine;

namespace JalneRel
{
   public interface IRigidbody3DComponent : IComponent
   {
      IReadOnlyReactiveProperty<Vector3> Velocity { get; }

      void AddForce(Vector3 force);
      void AddDeltaVelocity(Vector3 deltaV);
   }
}
