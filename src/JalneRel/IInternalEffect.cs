/*
 * Extends a pooled effect with a read-only reactive EffectState that observers can watch.
 */
using UniRx;

namespace JalneRel
{
   public interface IInternalEffect : IPooledEffect
   {
      IReadOnlyReactiveProperty<EffectState> EffectState { get; }
   }
}
