/*
 * Classifies Godzilla as grounded or airborne from its vertical velocity, and publishes the entity
 * in the shared state model where EdgeTriggerControl picks it up.
 */
using System;
using Assets.Code.GGJ2017.Models;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;
using Assets.Code.GGJ2017.Values;

namespace Assets.Code.GGJ2017.Controls
{
    public class DetermineGodzillaStateControl : SubscriberBase
    {
        [Inject]
        public void Setup(IRigidbody2DComponent rigidbodyComponent, IGodzillaStateModel godzillaStateModel, IEntity godzillaEntity)
        {
            // Accumulated slow time; null means the last velocity update was fast.
            float? timeSlow = null;
            AddSubscription(rigidbodyComponent.Velocity.Subscribe(v =>
            {
                if (Math.Abs(v.y) < 1f)
                {
                    if (timeSlow == null) timeSlow = 0;
                    timeSlow += Time.deltaTime;

                    // Needs more than 0.5 of summed deltaTime with |vy| below 1; e.g. deltaTime
                    // 0.2 sums to 0.2, 0.4, 0.6, so the third slow update sets Grounded.
                    if (timeSlow > 0.5f)
                        godzillaStateModel.State.Value = GodzillaState.Grounded;
                }
                else
                {
                    // Any |vy| of 1 or more resets the sum and sets InAir at once.
                    timeSlow = null;
                    godzillaStateModel.State.Value = GodzillaState.InAir;
                }
            }));

            godzillaStateModel.GodzillaEntity.Value = godzillaEntity;
        }
    }
}
