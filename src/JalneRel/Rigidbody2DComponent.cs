/*
 * Wraps a Rigidbody2D on the same object as reactive velocity properties, plus methods that act on
 * the body. Setup is called by injection: it looks up the body and seeds both properties, which
 * join the component's subscriptions so they end with it. The Add methods change the body
 * directly, so the properties show the result only at the next FixedUpdate.
 */
using UnityEngine;
using Zenject;
using UniRx;

namespace JalneRel
{
  /// <summary>
  /// Wraps the object's Rigidbody2D; the velocities are sampled on every fixed update, even when
  /// they do not change.
  /// </summary>
  public class Rigidbody2DComponent : ComponentBase, IRigidbody2DComponent
  {
    private Rigidbody2D _rigidbody;
    private ReactiveProperty<Vector2> _velocity;
    private ReactiveProperty<float> _angularVelocity;

    public IReadOnlyReactiveProperty<Vector2> Velocity { get { return _velocity; } }
    public IReadOnlyReactiveProperty<float> AngularVelocity { get { return _angularVelocity; } }

    [Inject]
    public void Setup()
    {
      _rigidbody = GetComponent<Rigidbody2D>();
      _velocity = AddSubscription(new ReactiveProperty<Vector2>(_rigidbody.velocity));
      _angularVelocity = AddSubscription(new ReactiveProperty<float>(_rigidbody.angularVelocity));
    }

    private void FixedUpdate()
    {
      // Skips fixed updates that come before Setup has looked up the body.
      if (_rigidbody == null) return;

      _velocity.SetValueAndForceNotify(_rigidbody.velocity);
      _angularVelocity.SetValueAndForceNotify(_rigidbody.angularVelocity);
    }

    public void AddForce(Vector2 force)
    {
      _rigidbody.AddForce(force);
    }

    public void AddDeltaVelocity(Vector2 deltaV)
    {
      _rigidbody.velocity += deltaV;
    }

    public void AddTorque(float torque)
    {
      _rigidbody.AddTorque(torque);
    }

    public void AddDeltaAngularVelocity(float deltaAngularVelocity)
    {
      _rigidbody.angularVelocity += deltaAngularVelocity;
    }
  }
}
