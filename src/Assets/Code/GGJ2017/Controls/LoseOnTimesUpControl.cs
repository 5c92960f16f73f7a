/*
 * Sets GameLost when TimesUp is true while the state is Playing. The state is delayed one frame
 * before the check.
 */
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class LoseOnTimesUpControl : SubscriberBase
	{
		[Inject]
		public void Setup(ITimerModel timerModel, GameStateModel gameStateModel)
		{
			timerModel.TimesUp.CombineLatest(gameStateModel.State.DelayFrame(1), (expired, state) => new {Expired = expired, State = state})
				.Where(o => o.Expired && o.State == GameState.Playing)
				.Subscribe(_ => gameStateModel.State.Value = GameState.GameLost).AddTo(Subscriptions);
		}
	}
}
