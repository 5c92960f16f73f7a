/*
 * Sets up this building's part of an impulse chain once a city init command arrives. From then on,
 * each impulse command pushes the rigidbody upward, schedules a delayed relay to the neighbor
 * opposite the impulse's source, and emits a building-moved command with the same magnitude. The
 * relay passes the magnitude on unchanged, and only while it exceeds the configured minimum.
 */
using System;
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class InitializeBuildingControl : SubscriberBase
	{
		// Holds the impulse subscription of the latest init command; a later one replaces it.
		private readonly SerialDisposable _impulseSubscription = new SerialDisposable();

		[Inject]
		public void Setup(
			UniRx.IObservable<InitializeCityCommand> initializeCommand,
			IBuildingModel buildingModel,
			IRigidbody2DComponent rigidbodyComponent,
			UniRx.IObservable<SendImpulseCommand> impulseCommand,
			IEntity buildingEntity,
			BuildingConfiguration config,
			UniRx.IObserver<BuildingMovedCommand> buildingMovedCommand)
		{
			// This is registered with the base class, so disposing the control also ends whichever
			// impulse subscription is current.
			AddSubscription(_impulseSubscription);
			AddSubscription(
				initializeCommand.Subscribe(command => InitializeBuilding(buildingModel, rigidbodyComponent, impulseCommand, buildingEntity, config, buildingMovedCommand)));
		}

		private void InitializeBuilding(
			IBuildingModel buildingModel,
			IRigidbody2DComponent rigidbodyComponent,
			UniRx.IObservable<SendImpulseCommand> impulseCommand,
			IEntity buildingEntity,
			BuildingConfiguration config,
			UniRx.IObserver<BuildingMovedCommand> buildingMovedCommand)
		{
			// Each init command replaces the impulse subscription, so an impulse applies and
			// propagates once however often the city is initialized.
			_impulseSubscription.Disposable =
				impulseCommand.Subscribe(command =>
				{
					ApplyImpulse(command, rigidbodyComponent);
					// This only schedules the relay. The neighbor is reached a frame or more
					// later, after the moved command below has been sent.
					PropagateImpulse(command, buildingModel, buildingEntity, config);
					buildingMovedCommand.OnNext(new BuildingMovedCommand(command.Magnitude, buildingEntity));
				});
		}

		private void ApplyImpulse(SendImpulseCommand command, IRigidbody2DComponent rigidbodyComponent)
		{
			// The magnitude becomes a purely vertical force, with x always zero.
			rigidbodyComponent.AddForce(new Vector2(0, command.Magnitude));
		}

		private void PropagateImpulse(SendImpulseCommand command, IBuildingModel buildingModel, IEntity buildingEntity, BuildingConfiguration config)
		{
			// The relay waits one frame and then PropagationDelay seconds, so a delay of 0.2
			// reaches the neighbor about a frame plus 0.2 s later. The neighbor is looked up when
			// the wait ends, not when the impulse arrives.
			Observable.NextFrame()
				.Delay(TimeSpan.FromSeconds(config.PropagationDelay))
				.Subscribe(_ => buildingModel
					.GetOppositeNeighbor(command.Source)
					.InjectAction(SendImpulse(command, buildingEntity, config)).Execute());
		}

		/// <summary>
		/// This runs against the neighbor's injected impulse observer and sends the same magnitude
		/// with this building as the source. A magnitude at or below MinMagnitude ends the chain.
		/// </summary>
		private Action<UniRx.IObserver<SendImpulseCommand>> SendImpulse(
			SendImpulseCommand command,
			IEntity buildingEntity,
			BuildingConfiguration config)
		{
			return sendImpulseCommand =>
			{
				if (command.Magnitude > config.MinMagnitude)
				{
					sendImpulseCommand.OnNext(new SendImpulseCommand(command.Magnitude, buildingEntity));
				}
			};
		}
	}
}
