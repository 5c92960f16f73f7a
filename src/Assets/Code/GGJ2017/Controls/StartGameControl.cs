/*
 * Sets the state to Playing when StartGame is released; a press alone does nothing. The key
 * mapping allows this control only in WaitingToPlay.
 */
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class StartGameControl : SubscriberBase
	{
		[Inject]
		public void Setup(GameStateModel gameStateModel, IMappedInputService mappedInputService)
		{
			AddSubscription(
				mappedInputService.GetControlState(Control.StartGame)
					.Where(s => s == ControlState.Released)
					.Subscribe(_ =>
					{
						gameStateModel.State.Value = GameState.Playing;
					}));
		}
	}
}
