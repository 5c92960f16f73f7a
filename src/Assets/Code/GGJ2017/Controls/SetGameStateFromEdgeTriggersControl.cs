/*
 * Ends the game from edge triggers: Left sets GameLost and Right sets GameWon, whatever the
 * current state. Any other trigger leaves the state unchanged.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class SetGameStateFromEdgeTriggersControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			IObservable<EdgeTriggeredCommand> edgeTriggeredCommand,
			GameStateModel gameStateModel)
		{
			AddSubscription(
				edgeTriggeredCommand.Subscribe(e =>
				{
					if (e.Trigger == EdgeTrigger.Left)
					{
						gameStateModel.State.Value = GameState.GameLost;
					}
					else if (e.Trigger == EdgeTrigger.Right)
					{
						gameStateModel.State.Value = GameState.GameWon;
					}
				}));
		}
	}
}
