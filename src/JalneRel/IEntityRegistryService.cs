/*
 * Register returns an IDisposable handle, Entities lists the registered entities, and the Guid
 * indexer yields an observable for each id.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace JalneRel
{
   public interface IEntityRegistryService
   {
      IDisposable Register(IEntity entity);
      IEnumerable<IEntity> Entities { get; }
      UniRx.IObservable<IEntity> this[Guid entityId] { get; }
   }
}
