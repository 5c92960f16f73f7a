/*
 * Binds the same set as BuildingEntityA, C and D: rigidbody, transform and renderer components
 * from the gameObject, a SendImpulseCommand, a per-building BuildingModel,
 * InitializeBuildingControl and a BuildingConfiguration.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Controls;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Entities
{
    public class BuildingEntityB : Entity<BuildingEntityB>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Rigidbody2DComponent>(gameObject);
            Container.BindComponent<TransformComponent>(gameObject);
            Container.BindComponent<RendererComponent>(gameObject);

            Container.BindCommand<SendImpulseCommand>();

            Container.BindModel<BuildingModel>();

            Container.BindControl<InitializeBuildingControl>();

            // The configuration is bound in this entity's container, not at scene level like the
            // configurations in GGJ2017SceneInstaller.
            Container.BindConfiguration<BuildingConfiguration>();
        }
    }
}
