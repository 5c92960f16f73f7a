/*
 * Holds the monster's state, multiplier and entity as scene-wide reactive properties. State starts
 * at the enum default and GodzillaEntity at null.
 */
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class GodzillaStateModel : Model, IGodzillaStateModel
    {
        public GodzillaStateModel()
        {
            State = AddProperty(new ReactiveProperty<GodzillaState>());
            // 2.5 is the starting value; WalkLeftAndJumpControl multiplies its walk force and hop
            // range by it.
            AggressionMultiplier = AddProperty(new ReactiveProperty<float>(2.5f));
            GodzillaEntity = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveProperty<GodzillaState> State { get; private set; }
        public IReactiveProperty<float> AggressionMultiplier { get; private set; }
        public IReactiveProperty<IEntity> GodzillaEntity { get; private set; }
    }
}
