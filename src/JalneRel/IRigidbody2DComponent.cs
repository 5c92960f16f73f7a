/*
 * Exposes a 2D body's velocity and angular velocity as read-only reactive values; through this
 * interface they change only by force, torque or direct velocity deltas.
 */
using UniRx;
using UnityEngine;

namespace JalneRel
{
   public interface IRigidbody2DComponent : IComponent
   {
      IReadOnlyReactiveProperty<Vector2> Velocity { get; }
      IReadOnlyReactiveProperty<float> AngularVelocity { get; }

      void AddForce(Vector2 force);
      void AddDeltaVelocity(Vector2 deltaV);
      void AddTorque(float torque);
      void AddDeltaAngularVelocity(float deltaAngularVelocity);
   }
}
