/*
 * Charges an impulse while GenerateImpulse is held and fires it on release. Each pressed frame
 * adds Rate times the frame time to the pending impulse, capped at Max. Release emits the charged
 * magnitude and clears the pending impulse.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class InputToImpulseControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			IMappedInputService mappedInputService,
			IImpulseSourceModel impulseSourceModel,
			IObserver<EmitImpulseCommand> emitImpulseCommand,
			ImpulseGeneratorConfiguration config)
		{
			// CombineLatest pairs every frame tick with the last control state, so charging goes
			// on while the state stays Pressed.
			Observable.EveryUpdate()
				.CombineLatest(mappedInputService.GetControlState(Control.GenerateImpulse), (_, s) => s)
				.Where(s => s == ControlState.Pressed)
				.Select(_ => Time.deltaTime)
				.Subscribe(deltaTime => impulseSourceModel.PendingImpulse.Value = IncrementImpulse(impulseSourceModel.PendingImpulse.Value, deltaTime, config))
				.AddTo(Subscriptions);

			mappedInputService
				.GetControlState(Control.GenerateImpulse)
				.Where(s => s == ControlState.Released)
				.Subscribe(_ =>
				{
					if (impulseSourceModel.PendingImpulse.Value != null)
					{
						emitImpulseCommand.OnNext(new EmitImpulseCommand(impulseSourceModel.PendingImpulse.Value.Value.Magnitude));
						impulseSourceModel.PendingImpulse.Value = null;
					}
				}).AddTo(Subscriptions);
		}

		private Impulse IncrementImpulse(Impulse? current, float deltaTime, ImpulseGeneratorConfiguration config)
		{
			// Nothing pending starts from Impulse.Empty. With Rate 10 and a 0.02 s frame, each
			// step adds 0.2.
			var newValue = (current ?? Impulse.Empty) + (deltaTime * config.Rate);
			return newValue.Magnitude > config.Max ? new Impulse(config.Max) : newValue;
		}
	}
}
