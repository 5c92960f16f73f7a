/*
 * Holds an optional pending Impulse. The nullable type lets null mean no impulse is pending, which
 * is also its starting value.
 */
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class ImpulseSourceModel : Model, IImpulseSourceModel
    {
        public ImpulseSourceModel()
        {
            PendingImpulse = AddProperty(new ReactiveProperty<Impulse?>());
        }

        public IReactiveProperty<Impulse?> PendingImpulse { get; private set; }
    }
}
