/*
 * Holds an airplane's MovementDirection as a reactive Vector2 registered with AddProperty; it
 * starts at Vector2.zero until something sets it.
 */
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class AirplaneModel : Model
    {
        public AirplaneModel()
        {
            MovementDirection = AddProperty(new ReactiveProperty<Vector2>());
        }

        public IReactiveProperty<Vector2> MovementDirection { get; private set; }
    }
}
