/*
 * Registers the scene-wide pieces through SceneInstaller's four overrides, typed by the entity and
 * effect prefab lists: commands, then controls with the visibility component and configurations,
 * then models, then services. Models bound here, such as CityModel, GameStateModel and
 * GodzillaStateModel, are bound once for the scene and hold the state that controls such as
 * UpdateImpulseTargetControl and WalkLeftAndJumpControl read and write.
 */
using ModestTree;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Components;
using Assets.Code.GGJ2017.Controls;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Services;
using Assets.Code.GGJ2017.Values;
using UniRx;

namespace Assets.Code.GGJ2017.Installers
{
    public class GGJ2017SceneInstaller : SceneInstaller<GGJ2017EntityPrefab, GGJ2017EffectsPrefab>
    {
        protected override void InstallCommands()
        {
            Container.BindCommand<InitializeCityCommand>();
            Container.BindCommand<BuildCityCommand>();
            Container.BindCommand<CameraShakeCommand>();
            Container.BindCommand<EmitImpulseCommand>();
            Container.BindCommand<BuildingMovedCommand>();
            Container.BindCommand<EdgeTriggeredCommand>();
            Container.BindCommand<StartTimerCommand>();
            Container.BindCommand<AirplaneExplodedCommand>();
        }

        protected override void InstallControls()
        {
            Container.BindControl<SetupKeyMappingsControl>();
            Container.BindControl<BuildCityControl>();
            Container.BindControl<UpdateImpulseTargetControl>();
            Container.BindControl<ShakeCameraOnBuildingMovedControl>();
            Container.BindControl<StartGameControl>();
            Container.BindControl<EdgeTriggerControl>();
            Container.BindControl<DebugOnEdgeTriggeredControl>();
            Container.BindControl<TimerControl>();
            Container.BindControl<StartTimerOncePlaying>();
            Container.BindControl<SetGameStateFromEdgeTriggersControl>();
            Container.BindControl<PointsControl>();
            Container.BindControl<LoseOnTimesUpControl>();
            Container.BindControl<WaitToPlayOnCityInitializedControl>();
            Container.BindControl<SpawnAirplanesAndCloudsControl>();

            // UpdateImpulseTargetControl, bound above, injects an IEntityVisibilityTestComponent
            // to filter buildings. This component is taken from the installer's own gameObject.
            Container.BindComponent<EntityVisibilityTestComponent>(gameObject);

            // Supplies RefreshRate, the interval in seconds at which UpdateImpulseTargetControl
            // recomputes its target.
            Container.BindConfiguration<ImpulseTargetConfiguration>();
            Container.BindConfiguration<ImpulseGeneratorConfiguration>();
            Container.BindConfiguration<EdgeTriggerConfiguration>();
            Container.BindConfiguration<TimerConfiguration>();
            Container.BindConfiguration<PointsConfiguration>();
            Container.BindConfiguration<SpawnConfiguration>();
        }

        protected override void InstallModels()
        {
            Container.BindModel<CityModel>();
            Container.BindModel<CameraTargetModel>();
            // UpdateImpulseTargetControl overwrites Target on every refresh tick.
            Container.BindModel<ImpulseTargetModel>();
            Container.BindModel<ImpulseSourceModel>();
            Container.BindModel<GameStateModel>();
            // Its AggressionMultiplier (default 2.5) scales both the walk force and the hop in
            // WalkLeftAndJumpControl.
            Container.BindModel<GodzillaStateModel>();
            Container.BindModel<TimerModel>();
            Container.BindModel<PointsModel>();
        }

        protected override void InstallServices()
        {
            Container.BindService<MappedInputService>();
            // Typed by GGJ2017EntityTypes, the same enum that GGJ2017EntityPrefab is built on.
            Container.BindService<SpawnEntityService<GGJ2017EntityTypes>>();
        }
    }
}
