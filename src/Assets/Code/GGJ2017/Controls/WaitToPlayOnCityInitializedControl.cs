using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    /// <summary>
    /// Ends the intro once the city is initialized, so Space can start the game.
    /// </summary>
    public class WaitToPlayOnCityInitializedControl : SubscriberBase
    {
        [Inject]
        public void Setup(IObservable<InitializeCityCommand> initializeCityCommand, GameStateModel gameStateModel)
        {
            AddSubscription(initializeCityCommand
                .Where(_ => gameStateModel.State.Value == GameState.Intro)
                .Subscribe(_ => gameStateModel.State.Value = GameState.WaitingToPlay));
        }
    }
}
