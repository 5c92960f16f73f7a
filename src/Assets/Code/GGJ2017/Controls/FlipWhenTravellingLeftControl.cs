/*
 * Mirrors the entity horizontally while moving left: each velocity change sets x scale to -1 for
 * negative x velocity and 1 otherwise, including zero.
 */
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class FlipWhenTravellingLeftControl : SubscriberBase
    {
        [Inject]
        public void Setup(ITransform2DComponent transformComponent, IRigidbody2DComponent rigidBodyComponent)
        {
            AddSubscription(rigidBodyComponent.Velocity.Subscribe(v =>
            {
                transformComponent.Scale.Value = new UnityEngine.Vector2(rigidBodyComponent.Velocity.Value.x < 0 ? -1 : 1, 1);
            }));
        }
    }
}
