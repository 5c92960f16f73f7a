/*
 * Holds one reactive Target entity, null until set, bound once for the scene by
 * GGJ2017SceneInstaller.
 */
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class CameraTargetModel : Model
    {
        public CameraTargetModel()
        {
            Target = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveProperty<IEntity> Target { get; private set; }
    }
}
