/*
 * Exposes 3D position, quaternion rotation and scale as writable reactive properties.
 */
using UnityEngine;
using UniRx;

namespace JalneRel
{ 
   public interface ITransformComponent : IComponent
   {
      IReactiveProperty<Vector3> Position { get; }
      IReactiveProperty<Quaternion> Rotation { get; }
      IReactiveProperty<Vector3> Scale { get; }
   }
}
