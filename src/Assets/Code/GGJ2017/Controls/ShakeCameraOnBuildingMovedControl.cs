/*
 * Turns each building-moved command from a visible building into a camera shake. Moves of
 * buildings that are not visible shake nothing.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Components;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class ShakeCameraOnBuildingMovedControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			IObservable<BuildingMovedCommand> buildingMoved,
			IObserver<CameraShakeCommand> cameraShake, 
			ImpulseGeneratorConfiguration generatorConfig,
			IEntityVisibilityTestComponent visibilityTestComponent)
		{
			buildingMoved
				.Where(command => visibilityTestComponent.IsEntityVisible(command.Source))
				.Select(command => new CameraShakeCommand(command.Magnitude * .5f/ generatorConfig.Max))
				.Subscribe(cameraShake)
				.AddTo(Subscriptions);
		}
	}
}
