/*
 * Wires a cloud much like an airplane: the same four components and the same offscreen, collision
 * and flip controls. CloudControl and CloudModel replace the airplane ones, and no control is
 * bound for spawning anything on destroy.
 */
using ModestTree;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Controls;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;

namespace Assets.Code.GGJ2017.Entities
{
    public class CloudEntity : Entity<CloudEntity>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Transform2DComponent>(gameObject);
            Container.BindComponent<Rigidbody2DComponent>(gameObject);
            Container.BindComponent<RendererComponent>(gameObject);
            Container.BindComponent<CollisionDetection2DComponent>(gameObject);

            Container.BindControl<CloudControl>();
            Container.BindControl<DestroyWhenOffscreenControl>();
            Container.BindControl<DestoryOnCollisionControl>();
            Container.BindControl<FlipWhenTravellingLeftControl>();

            Container.BindModel<CloudModel>();
        }
    }
}
