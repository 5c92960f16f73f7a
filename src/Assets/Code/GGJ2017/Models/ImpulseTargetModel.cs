/*
 * Holds the current impulse target entity; UpdateImpulseTargetControl overwrites it each refresh
 * and sets it to null when no building is visible.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class ImpulseTargetModel : Model, IImpulseTargetModel
    {
        public ImpulseTargetModel()
        {
            Target = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveProperty<IEntity> Target { get; private set; }
    }
}
