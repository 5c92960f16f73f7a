/*
 * Holds an anchor's single Neighbor entity as a reactive property; it is null until something
 * assigns it.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class AnchorModel : Model, IAnchorModel
    {
        public AnchorModel()
        {
            Neighbor = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveProperty<IEntity> Neighbor { get; private set; }
    }
}
