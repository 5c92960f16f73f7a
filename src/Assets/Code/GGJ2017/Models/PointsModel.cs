/*
 * Holds the score as a reactive int starting at 0, bound once for the scene by
 * GGJ2017SceneInstaller.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class PointsModel : Model, IPointsModel
    {
        public PointsModel()
        {
            Points = AddProperty(new ReactiveProperty<int>());
        }

        public IReactiveProperty<int> Points { get; private set; }
    }
}
