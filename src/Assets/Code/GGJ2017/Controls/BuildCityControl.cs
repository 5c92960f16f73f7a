/*
 * Builds a city on each BuildCityCommand: a left anchor, a row of randomly typed and vertically
 * offset buildings, and a right anchor, linked as a neighbour chain and recorded in the city
 * model. It then routes each EmitImpulseCommand to the current impulse target, and a frame later
 * publishes InitializeCityCommand so anchors start handling impulses.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Installers;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Services;
using Assets.Code.GGJ2017.Values;
using System.Linq;
using UnityEngine;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class BuildCityControl : SubscriberBase
    {
        // Holds the current city's impulse subscription; a later build replaces it.
        private readonly SerialDisposable _emitImpulseSubscription = new SerialDisposable();

        [Inject]
        public void Setup(
            ISpawnEntityService<GGJ2017EntityTypes> spawnEntityService,
            ICityModel cityModel,
            IObservable<BuildCityCommand> buildCityCommand,
            IObserver<InitializeCityCommand> initializeCityCommand,
            IObservable<EmitImpulseCommand> emitImpulseCommand,
            IImpulseTargetModel impulseTargetModel)
        {
            // Registering the serial holder once means disposing the control also disposes
            // whichever city's impulse subscription is current.
            AddSubscription(_emitImpulseSubscription);
            AddSubscription(buildCityCommand.Subscribe(command =>
            {
                BuildCity(spawnEntityService, cityModel, command.Configuration, initializeCityCommand, emitImpulseCommand, impulseTargetModel);
            }));
        }

        private void BuildCity(ISpawnEntityService<GGJ2017EntityTypes> spawnEntityService, ICityModel cityModel, CityConfiguration config, IObserver<InitializeCityCommand> initializeCityCommand, IObservable<EmitImpulseCommand> emitImpulseCommand, IImpulseTargetModel impulseTargetModel)
        {
            var leftAnchor = spawnEntityService.SpawnFromFactory(GGJ2017EntityTypes.Anchor);
            leftAnchor.InjectAction(PlaceBuilding(config.StartPosition)).Execute();
            cityModel.LeftAnchor.Value = leftAnchor;

            // Tracks the entity left of the next building; starting at the left anchor makes that
            // anchor the first building's left neighbour.
            IEntity previousBuilding = leftAnchor;

            var buildingTypes = new[]
            {
                GGJ2017EntityTypes.BuildingA,
                GGJ2017EntityTypes.BuildingB,
                GGJ2017EntityTypes.BuildingC,
                GGJ2017EntityTypes.BuildingD
            };

            // The fixed seed gives the same offset sequence on every build, while building types
            // come from UnityEngine.Random and differ between runs.
            var rand = new System.Random(12345);
            foreach (var i in Enumerable.Range(0, config.Count))
            {
                var buildingType = buildingTypes[Random.Range(0, buildingTypes.Length)];
                var building = spawnEntityService.SpawnFromPool(buildingType);

                // Offset is uniform in [Min, Max); e.g. Min -1 and Max 2 give a range of 3 and
                // offsets from -1 up to 2.
                var offsetRange = config.BuildingOffset.Max - config.BuildingOffset.Min;
                var offset = new Vector3(0, (float)rand.NextDouble() * offsetRange + config.BuildingOffset.Min, 0);

                // Building i sits at StartPosition + Spacing*(i+1) plus its offset; e.g. start 0,
                // spacing 2 on x and Count 3 put buildings near x 2, 4 and 6.
                building.InjectAction(PlaceBuilding(config.StartPosition + config.Spacing * (i + 1) + offset))
                        .AndThen(SetLeftNeighbor(previousBuilding))
                        .Execute();

                if (previousBuilding != null)
                {
                    // For the first building the previous entity is the left anchor, so OrElse
                    // supplies the anchor's Neighbor setter as the alternative to a building's
                    // RightNeighbor setter.
                    previousBuilding.InjectAction(SetRightNeighbor(building))
                             .OrElse(SetNeighbor(building))
                             .Execute();
                }

                previousBuilding = building;
                cityModel.Buildings.Add(building);
            }

            var rightAnchor = spawnEntityService.SpawnFromFactory(GGJ2017EntityTypes.Anchor);
            // The right anchor goes one spacing past the last slot, x 8 in the example above, and
            // points back at the last building, or at the left anchor when Count is 0.
            rightAnchor.InjectAction(PlaceBuilding(config.StartPosition + config.Spacing * (config.Count + 1)))
                       .AndThen(SetNeighbor(previousBuilding))
                       .Execute();
            cityModel.RightAnchor.Value = rightAnchor;

            // Closes the chain by giving the last building the right anchor as its right
            // neighbour.
            previousBuilding.InjectAction(SetRightNeighbor(rightAnchor))
                            .Execute();

            // Assigning disposes the previous city's subscription; WithLatestFrom drops emit
            // commands arriving before any non-null target and otherwise pairs each with the
            // latest target.
            _emitImpulseSubscription.Disposable = emitImpulseCommand
                .WithLatestFrom(impulseTargetModel.Target.WhereNotNull(), (command, target) => new { Command = command, Target = target })
                .Subscribe(commandAndTarget =>
                {
                    commandAndTarget.Target.InjectAction(SendImpulse(commandAndTarget.Command, commandAndTarget.Target)).Execute();
                });

            // Deferring by a frame sends InitializeCityCommand after this build callback returns
            // rather than during it.
            Observable.NextFrame().Subscribe(_ =>
            {
                initializeCityCommand.OnNext(new InitializeCityCommand());
            });
        }

        private System.Action<ITransformComponent> PlaceBuilding(Vector3 position)
        {
            return (transform) => transform.Position.Value = position;
        }

        private System.Action<IBuildingModel> SetLeftNeighbor(IEntity leftBuilding)
        {
            return (buildingModel) => buildingModel.LeftNeighbor.Value = leftBuilding;
        }

        private System.Action<IBuildingModel> SetRightNeighbor(IEntity rightBuilding)
        {
            return (buildingModel) => buildingModel.RightNeighbor.Value = rightBuilding;
        }

        private System.Action<IAnchorModel> SetNeighbor(IEntity building)
        {
            return (anchorModel) => anchorModel.Neighbor.Value = building;
        }

        private System.Func<IBuildingModel, IEntity> GetLeftNeighbor()
        {
            return (buildingModel) => buildingModel.LeftNeighbor.Value;
        }

        /// <summary>
        /// The impulse goes out on the target's own SendImpulseCommand observer, with the target's
        /// left neighbour, read at emit time, as Source.
        /// </summary>
        private System.Action<IObserver<SendImpulseCommand>> SendImpulse(EmitImpulseCommand emitCommand, IEntity building)
        {
            return (sendImpulseCommand) => sendImpulseCommand.OnNext(new SendImpulseCommand(emitCommand.Magnitude, building.InjectFunc(GetLeftNeighbor()).Execute()));
        }
    }
}
