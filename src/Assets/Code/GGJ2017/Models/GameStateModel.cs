/*
 * Holds the scene's GameState, starting at Intro; WalkLeftAndJumpControl acts only while it is
 * Playing or GameLost.
 */
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class GameStateModel : Model
    {
        public GameStateModel()
        {
            State = AddProperty(new ReactiveProperty<GameState>(GameState.Intro));
        }

        public IReactiveProperty<GameState> State { get; private set; }
    }
}
