/*
 * Registers an airplane's dependencies in its own container: four components taken from its
 * gameObject, five controls and an AirplaneModel holding a reactive MovementDirection.
 */
using ModestTree;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Controls;
using Assets.Code.GGJ2017.Models;

namespace Assets.Code.GGJ2017.Entities
{
    public class AirplaneEntity : Entity<AirplaneEntity>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Transform2DComponent>(gameObject);
            Container.BindComponent<Rigidbody2DComponent>(gameObject);
            Container.BindComponent<RendererComponent>(gameObject);
            Container.BindComponent<CollisionDetection2DComponent>(gameObject);

            // The controls share this container with the components and the AirplaneModel bound
            // here, so each can be injected with them.
            Container.BindControl<AirplaneControl>();
            Container.BindControl<DestroyWhenOffscreenControl>();
            Container.BindControl<DestoryOnCollisionControl>();
            Container.BindControl<SpawnExplodingAirplaneOnDestoryControl>();
            Container.BindControl<FlipWhenTravellingLeftControl>();

            Container.BindModel<AirplaneModel>();
        }
    }
}
