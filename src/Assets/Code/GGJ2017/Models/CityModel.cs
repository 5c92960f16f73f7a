/*
 * Holds the scene's building set and the left and right anchor entities, both null until set.
 * UpdateImpulseTargetControl reads Buildings on each refresh to choose the leftmost visible
 * building.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class CityModel : Model, ICityModel
    {
        public CityModel()
        {
            Buildings = AddProperty(new ReactiveEntitySet());
            LeftAnchor = AddProperty(new ReactiveProperty<IEntity>());
            RightAnchor = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveSet<IEntity> Buildings { get; private set; }
        public IReactiveProperty<IEntity> LeftAnchor { get; private set; }
        public IReactiveProperty<IEntity> RightAnchor { get; private set; }
    }
}
