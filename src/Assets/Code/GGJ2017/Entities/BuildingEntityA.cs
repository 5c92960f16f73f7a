/*
 * Sets up one building type's container: rigidbody, transform and renderer components from its
 * gameObject, a SendImpulseCommand, a BuildingModel, InitializeBuildingControl and a
 * BuildingConfiguration. The bindings match BuildingEntityB, C and D line for line.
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
    public class BuildingEntityA : Entity<BuildingEntityA>
    {
        public override void InstallBindings()
        {
            Container.BindComponent<Rigidbody2DComponent>(gameObject);
            Container.BindComponent<TransformComponent>(gameObject);
            Container.BindComponent<RendererComponent>(gameObject);

            Container.BindCommand<SendImpulseCommand>();

            // Each building container binds its own BuildingModel, so neighbor links are kept per
            // building.
            Container.BindModel<BuildingModel>();

            Container.BindControl<InitializeBuildingControl>();

            Container.BindConfiguration<BuildingConfiguration>();
        }
    }
}
