/*
 * Extends a pooled entity with a read-only reactive EntityState that observers can watch.
 */
using UniRx;

namespace JalneRel
{
   public interface IInternalEntity : IPooledEntity
   {
      IReadOnlyReactiveProperty<EntityState> EntityState { get; }
   }
}
