/*
 * Holds a cloud's MovementDirection as a reactive Vector2 starting at zero; it has the same shape
 * as AirplaneModel but is a separate type.
 */
using Assets.Code.GGJ2017.Values;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class CloudModel : Model
    {
        public CloudModel()
        {
            MovementDirection = AddProperty(new ReactiveProperty<Vector2>());
        }

        public IReactiveProperty<Vector2> MovementDirection { get; private set; }
    }
}
