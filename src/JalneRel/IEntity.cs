/*
 * Declares an entity: a Guid id, a Type, its models, a Unit observable, and Destroy.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace JalneRel
{
   public interface IEntity : UniRx.IObservable<Unit>, IDelegateInjector
   {
      Guid Id { get; }
      Type Type { get; }
      IEnumerable<IModel> Models { get; }

      void Destroy();
   }
}
