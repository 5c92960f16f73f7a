/*
 * Binds space to two controls, each gated by game state: impulse charging while Playing, and game
 * start while WaitingToPlay.
 */
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class SetupKeyMappingsControl
	{
		[Inject]
		public void Setup(IMappedInputService mappedInputService, GameStateModel gameStateModel)
		{
			// This gate opens one frame after the state becomes Playing, not in the frame when
			// StartGameControl sets it.
			mappedInputService.InputMappings.Add(new InputMapping(new KeyboardControl(KeyCode.Space), Control.GenerateImpulse, true, gameStateModel.State.DelayFrame(1).Select(s => s == GameState.Playing)));
			mappedInputService.InputMappings.Add(new InputMapping(new KeyboardControl(KeyCode.Space), Control.StartGame, true, gameStateModel.State.Select(s => s == GameState.WaitingToPlay)));
		}
	}
}
