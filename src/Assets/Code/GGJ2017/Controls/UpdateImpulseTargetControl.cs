/*
 * Every config.RefreshRate seconds, picks the leftmost visible building as the impulse target.
 * Buildings that fail the visibility test are dropped, the rest are sorted by x, and the first is
 * written to impulseTargetModel.Target, or null when none is visible.
 */
using System;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using Assets.Code.GGJ2017.Components;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using System.Linq;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class UpdateImpulseTargetControl : SubscriberBase
    {
        [Inject]
        public void Setup(ICityModel cityModel, ImpulseTargetConfiguration config, IImpulseTargetModel impulseTargetModel, IEntityVisibilityTestComponent visibilityTestComponent)
        {
            Observable
                .Interval(TimeSpan.FromSeconds(config.RefreshRate))
                .Subscribe(_ => UpdateImpulseTarget(cityModel, impulseTargetModel, visibilityTestComponent))
                .AddTo(Subscriptions);
        }

        private void UpdateImpulseTarget(ICityModel cityModel, IImpulseTargetModel impulseTargetModel, IEntityVisibilityTestComponent visibilityTestComponent)
        {
            impulseTargetModel.Target.Value = cityModel.Buildings
                .Where(building => visibilityTestComponent.IsEntityVisible(building))
                .OrderBy(building => building.InjectFunc(GetXCoord()).Execute())
                .FirstOrDefault();
        }

        /// <summary>
        /// Supplies the sort key for OrderBy: the x of a transform's position. Smaller x sorts
        /// first, so with buildings at x = 4 and x = -2 the one at -2 wins.
        /// </summary>
        private Func<ITransformComponent, float> GetXCoord() => (transformComponent) => transformComponent.Position.Value.x;
    }
}
