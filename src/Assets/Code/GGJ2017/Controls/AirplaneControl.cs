/*
 * Drives an airplane entity from its state stream: activation launches it along the model's
 * movement direction, and destruction announces the explosion; both subscriptions end with the
 * control.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class AirplaneControl : SubscriberBase
    {
        [Inject]
        public void Setup(IInternalEntity entity, AirplaneModel airplaneModel, IRigidbody2DComponent rigidbodyComponent, IObserver<AirplaneExplodedCommand> airplaneExploded)
        {
            // Runs on every switch to Active, so a reactivated entity gets the direction added to
            // its velocity again, one frame after activation.
            AddSubscription(entity.EntityState
                .Where(s => s == EntityState.Active)
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    rigidbodyComponent.AddDeltaVelocity(airplaneModel.MovementDirection.Value);
                }));

            entity.EntityState
                .Where(state => state == EntityState.Destroyed)
                .Subscribe(_ =>
                {
                    airplaneExploded.OnNext(new AirplaneExplodedCommand(entity));
                })
                .AddTo(Subscriptions);
        }
    }
}
