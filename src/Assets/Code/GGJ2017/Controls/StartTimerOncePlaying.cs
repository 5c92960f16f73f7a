/*
 * Sends a StartTimerCommand each time the state stream yields Playing. If Playing is emitted
 * again, the countdown restarts.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using UniRx;
using Zenject;
using JalneRel;
using GameState = Assets.Code.GGJ2017.Values.GameState;

namespace Assets.Code.GGJ2017.Controls
{
	public class StartTimerOncePlaying : SubscriberBase
	{
		[Inject]
		public void Setup(
			IObserver<StartTimerCommand> startTimerCommand,
			GameStateModel gameStateModel)
		{
			AddSubscription(
				gameStateModel.State
					.Where(s => s == GameState.Playing)
					.Subscribe(_ => startTimerCommand.OnNext(new StartTimerCommand())));
		}
	}
}
