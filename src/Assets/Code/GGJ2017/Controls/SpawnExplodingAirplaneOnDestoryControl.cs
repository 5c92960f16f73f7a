/*
 * When the entity becomes Destroyed while visible, this shakes the camera at strength 1 and takes
 * an exploding-airplane effect from the pool. The effect is placed at the entity's position, given
 * 1.5 times its current velocity, and destroyed after 5 seconds.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Components;
using Assets.Code.GGJ2017.Effects;
using Assets.Code.GGJ2017.Presenters;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class SpawnExplodingAirplaneOnDestoryControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			IInternalEntity entity,
			IEntityVisibilityTestComponent visibilityTestComponent,
			ITransform2DComponent transformComponent,
			IRigidbody2DComponent rigidbodyComponent,
			IObserver<CameraShakeCommand> cameraShakeCommand,
			ExplodingAirplaneEffect.Pool deathEffects)
		{
			entity.EntityState
				.Where(s => s == EntityState.Destroyed)
				.Where(s => visibilityTestComponent.IsEntityVisible(entity))
				.Subscribe(_ => SpawnDeathEffect(transformComponent, rigidbodyComponent, cameraShakeCommand, deathEffects));
		}

		private void SpawnDeathEffect(
			ITransform2DComponent transform,
			IRigidbody2DComponent rigidbodyComponent,
			IObserver<CameraShakeCommand> cameraShakeCommand,
			ExplodingAirplaneEffect.Pool deathEffects)
		{
			cameraShakeCommand.OnNext(new CameraShakeCommand(1f));
			deathEffects.Get()
				.InjectAction(MoveToSelf(transform))
				.AndThen(ApplyVelocity(rigidbodyComponent.Velocity.Value*1.5f))
				.AndThen(DestroyOnDelay(5))
				.Execute();
		}

		private System.Action<ITransform2DComponent> MoveToSelf(ITransform2DComponent selfTransform)
		{
			// The position is copied once, so the effect does not follow the destroyed entity.
			return transform => { transform.Position.Value = selfTransform.Position.Value; };
		}

		private System.Action<IEffect> DestroyOnDelay(double delaySeconds)
		{
			// The delayed destroy runs on its own subscription, separate from this control's
			// subscriptions.
			return effect => Observable.ReturnUnit().Delay(System.TimeSpan.FromSeconds(delaySeconds)).Subscribe(_ => effect.Destroy());
		}

		private System.Action<IExplodeAirplanePresenter> ApplyVelocity(UnityEngine.Vector2 velocity)
		{
			return presenter =>
			{
				presenter.SetInitialVelocity(velocity);
			};
		}
	}
}
