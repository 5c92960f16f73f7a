/*
 * Drives the monster only while the game is Playing or GameLost. Each grounded frame it pushes
 * horizontal velocity toward a fixed leftward speed, and on a random timer it adds a hop. Both
 * effects scale with godzillaStateModel.AggressionMultiplier.
 */
using System;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class WalkLeftAndJumpControl : SubscriberBase
    {
        [Inject]
        public void Setup(IRigidbody2DComponent rigidbodyComponent, IGodzillaStateModel godzillaStateModel, GameStateModel gameStateModel)
        {
            // CombineLatest emits only after every source has produced a value. EveryUpdate makes
            // it re-emit each frame with the latest velocity and states, so the force is applied
            // on every grounded frame, not only when velocity changes.
            AddSubscription(Observable.CombineLatest(
                    Observable.EveryUpdate(),
                    rigidbodyComponent.Velocity,
                    godzillaStateModel.State,
                    gameStateModel.State,
                    (_, velocity, godzillaState, gameState) => new { Velocity = velocity, GodzillaState = godzillaState, GameState = gameState })
                .Where(o => (o.GameState == GameState.Playing || o.GameState == GameState.GameLost) && o.GodzillaState == GodzillaState.Grounded)
                .Select(o => o.Velocity)
                .Subscribe(v =>
                    {
                        const float MinimumVelocity = -2f;
                        // F is the gap between the target speed of -2 and the current x velocity,
                        // so the force is proportional to that gap. With v.x = 0 and the default
                        // multiplier 2.5, the force is -2 × 2 × 2.5 = -10; with v.x = -3 it is +5,
                        // which brakes.
                        var F = MinimumVelocity - v.x;
                        rigidbodyComponent.AddForce(new Vector2(F * 2f * godzillaStateModel.AggressionMultiplier.Value, 0));
                    }));

            // nextJump starts at 0, so the first counted frame already goes below zero and
            // schedules a hop. The countdown only runs in Playing or GameLost.
            var nextJump = 0f;
            Observable.EveryUpdate()
                .Where(_ => gameStateModel.State.Value == GameState.Playing || gameStateModel.State.Value == GameState.GameLost)
                .Subscribe(_ =>
                {
                    if ((nextJump -= Time.deltaTime) < 0)
                    {
                        nextJump = UnityEngine.Random.Range(0.6f, 1.5f);

                        // The hop comes only when nextJump runs out, and only if the monster is
                        // grounded then.
                        if (godzillaStateModel.State.Value == GodzillaState.Grounded)
                        {
                            // With the default multiplier 2.5, the hop adds -1 to -0.5
                            // horizontally and 2.5 to 7.5 vertically.
                            rigidbodyComponent.AddDeltaVelocity(new Vector2(UnityEngine.Random.Range(-1f, -0.5f), UnityEngine.Random.Range(1f * godzillaStateModel.AggressionMultiplier.Value, 3f * godzillaStateModel.AggressionMultiplier.Value)));
                        }
                    }
                }).AddTo(Subscriptions);
        }
    }
}
