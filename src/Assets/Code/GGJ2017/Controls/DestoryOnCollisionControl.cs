/*
 * Destroys the collision's source entity 0.05 seconds after each collision the component reports.
 */
using System;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class DestoryOnCollisionControl : SubscriberBase
    {
        [Inject]
        public void Setup(
            ICollisionDetection2DComponent collisionDetectionComponent)
        {
            // Each collision schedules its own Destroy, so the entity stays alive during that 0.05
            // second gap.
            collisionDetectionComponent.Collision
                .Delay(TimeSpan.FromSeconds(0.05))
                .Subscribe((data) =>
                {
                    data.SourceEntity.Destroy();
                }).AddTo(Subscriptions);
        }
    }
}
