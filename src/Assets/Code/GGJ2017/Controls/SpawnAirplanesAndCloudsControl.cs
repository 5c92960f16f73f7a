using System;
using Assets.Code.GGJ2017.Installers;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Services;
using Assets.Code.GGJ2017.Values;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;
using Random = UnityEngine.Random;

namespace Assets.Code.GGJ2017.Controls
{
    /// <summary>
    /// Every Interval seconds takes an airplane or a cloud from its pool, places it just beside the
    /// main camera's view, left or right, and sends it across the view.
    /// </summary>
    public class SpawnAirplanesAndCloudsControl : SubscriberBase
    {
        [Inject]
        public void Setup(ISpawnEntityService<GGJ2017EntityTypes> spawnEntityService, SpawnConfiguration config)
        {
            Observable
                .Interval(TimeSpan.FromSeconds(config.Interval))
                .Subscribe(_ => Spawn(spawnEntityService, config))
                .AddTo(Subscriptions);
        }

        private void Spawn(ISpawnEntityService<GGJ2017EntityTypes> spawnEntityService, SpawnConfiguration config)
        {
            var camera = Camera.main;
            if (camera == null) return;

            // -1 starts it left of the view flying right, 1 right of the view flying left; the
            // half width is that of the orthographic view.
            var side = Random.Range(0, 2) == 0 ? -1 : 1;
            var halfWidth = camera.orthographicSize * camera.aspect;
            var position = new Vector2(camera.transform.position.x + side * (halfWidth + config.Margin), Random.Range(config.MinHeight, config.MaxHeight));
            var direction = new Vector2(-side * config.Speed, 0);

            var entityType = Random.Range(0f, 1f) < config.CloudChance ? GGJ2017EntityTypes.Cloud : GGJ2017EntityTypes.Airplane;

            // One taken back from the pool still moves as it did when it left: it is stopped first.
            // An airplane has no cloud model and a cloud no airplane model; the action that cannot
            // be resolved does nothing.
            spawnEntityService.SpawnFromPool(entityType)
                .InjectAction(Place(position))
                .AndThen(Stop())
                .AndThen(SetAirplaneDirection(direction))
                .AndThen(SetCloudDirection(direction))
                .Execute();
        }

        private Action<ITransform2DComponent> Place(Vector2 position)
        {
            return transform => transform.Position.Value = position;
        }

        private Action<IRigidbody2DComponent> Stop()
        {
            return rigidbody =>
            {
                rigidbody.AddDeltaVelocity(-rigidbody.Velocity.Value);
                rigidbody.AddDeltaAngularVelocity(-rigidbody.AngularVelocity.Value);
            };
        }

        private Action<AirplaneModel> SetAirplaneDirection(Vector2 direction)
        {
            return airplaneModel => airplaneModel.MovementDirection.Value = direction;
        }

        private Action<CloudModel> SetCloudDirection(Vector2 direction)
        {
            return cloudModel => cloudModel.MovementDirection.Value = direction;
        }
    }
}
