/*
 * Keeps the timer model on level time. A start command sets EndTime to now plus TotalTime, and
 * every frame updates CurrentTime.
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
	public class TimerControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			TimerConfiguration config, 
			ITimerModel timerModel,
			IObservable<StartTimerCommand> startTimerCommand)
		{
			AddSubscription(
				startTimerCommand.Subscribe(_ => timerModel.EndTime.Value = Time.timeSinceLevelLoad + config.TotalTime));

			AddSubscription(
				Observable.EveryUpdate().Subscribe(_ => timerModel.CurrentTime.Value = Time.timeSinceLevelLoad)
					.AddTo(Subscriptions));
		}
	}
}
