/*
 * Exposes 2D position, a single float rotation and scale as writable reactive properties.
 */
using UnityEngine;
using UniRx;

namespace JalneRel
{
   public interface ITransform2DComponent : IComponent
   {
      IReactiveProperty<Vector2> Position { get; }
      IReactiveProperty<float> Rotation { get; }
      IReactiveProperty<Vector2> Scale { get; }
   }
}
