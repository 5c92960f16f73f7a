/*
 * Binds the monster's rigidbody, 2D transform and collision components and four controls, among
 * them WalkLeftAndJumpControl. No model is bound here; GGJ2017SceneInstaller binds
 * GodzillaStateModel and GameStateModel at scene level.
 */
using Assets.Code.GGJ2017.Controls;
using ModestTree;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Entities
{
    public class GodzillaEntity : Entity<GodzillaEntity>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Rigidbody2DComponent>(gameObject);
            Container.BindComponent<Transform2DComponent>(gameObject);
            Container.BindComponent<CollisionDetection2DComponent>(gameObject);

            Container.BindControl<MaintainVerticalControl>();
            Container.BindControl<SetAsTargetOnSpawnControl>();
            Container.BindControl<WalkLeftAndJumpControl>();
            Container.BindControl<DetermineGodzillaStateControl>();
        }
    }
}
