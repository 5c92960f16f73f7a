/*
 * Awards points only while the state is Playing. Every AirPointsRate seconds, AirPoints are added
 * if the Godzilla entity's latest step was rightward. Each exploded airplane adds
 * AirplaneExplodePoints. Both paths read the latest game state at the moment they fire.
 */
using System;
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class PointsControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			IPointsModel pointsModel,
			PointsConfiguration pointsConfig,
			IGodzillaStateModel godzillaStateModel,
			UniRx.IObservable<AirplaneExplodedCommand> airplaneExploded,
			GameStateModel gameStateModel)
		{
			UniRx.IObservable<bool> godzillaMovingRight = godzillaStateModel.GodzillaEntity
				.WhereNotNull()
				.SelectMany(godzilla => godzilla.InjectFunc(MovingRightStream()).Execute());

			// WithLatestFrom drops ticks until the direction stream has emitted, and Pairwise
			// needs two position values before that happens.
			Observable.Interval(TimeSpan.FromSeconds(pointsConfig.AirPointsRate))
				.WithLatestFrom(godzillaMovingRight, (_, movingRight) => movingRight)
				.WithLatestFrom(gameStateModel.State, (movingRight, state) => movingRight && state == GameState.Playing)
				.Where(a => a)
				.Subscribe(_ => { pointsModel.Points.Value += pointsConfig.AirPoints; })
				.AddTo(Subscriptions);

			airplaneExploded
				.WithLatestFrom(gameStateModel.State,
					(_, state) => state == GameState.Playing)
				.Where(a => a)
				.Subscribe(_ => { pointsModel.Points.Value += pointsConfig.AirplaneExplodePoints; })
				.AddTo(Subscriptions);
		}

		private Func<ITransform2DComponent, UniRx.IObservable<bool>> MovingRightStream()
		{
			// Rightward means x grew by more than 0.05 between two position values. A 0.03 step or
			// any leftward move counts as false.
			const float tolerance = .05f;

			return transformComponent =>
				transformComponent.Position
					.Pairwise((prev, current) => (current.x - prev.x) > tolerance);
		}
	}
}
