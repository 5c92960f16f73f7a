/*
 * Launches a cloud entity along its model's movement direction one frame after each switch to
 * Active, adding that direction to the rigidbody's velocity.
 */
using Assets.Code.GGJ2017.Models;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class CloudControl : SubscriberBase
    {
        [Inject]
        public void Setup(IInternalEntity entity, CloudModel cloudModel, IRigidbody2DComponent rigidbodyComponent)
        {
            AddSubscription(entity.EntityState
                .Where(s => s == EntityState.Active)
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    rigidbodyComponent.AddDeltaVelocity(cloudModel.MovementDirection.Value);
                }));
        }
    }
}
