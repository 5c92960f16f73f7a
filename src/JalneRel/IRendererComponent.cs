/*
 * Reports a renderer's bounds and a reactive visibility flag.
 */
using UnityEngine;
using UniRx;

namespace JalneRel
{
   public interface IRendererComponent
   {
      IReadOnlyReactiveProperty<bool> IsVisible { get; }
      Bounds Bounds { get; }
   }
}
