using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace JalneRel {
  /// <summary>
  /// The self-referencing constraint lets Factory and Pool create and return the concrete effect
  /// type.
  /// </summary>
  public abstract class Effect<TEffect> : Effect where TEffect : Effect<TEffect> {
    public class Factory : Factory<TEffect>, IEffectFactory {
      IEffect IEffectFactory.Create() { return Create(); }
    }

    public class Pool : IEffectPool<TEffect> {
      [Inject] private Factory      _factory;
      [Inject] private IResolver    _resolver;
      private readonly Queue<IPooledEffect> _queue = new Queue<IPooledEffect>();

      public IEffect Get() {
        // A reused effect is activated here. A newly created one is not, since injection has
        // already called Setup.
        if (_queue.Any()) {
          var entity = _queue.Dequeue();
          entity.Activate();
          return entity;
        }

        var newEffect = _factory.Create();

        return newEffect;
      }

      public void Return(IPooledEffect entity) {
        // Deactivating before queueing means every queued effect is inactive and disposed.
        entity.Deactivate();
        _queue.Enqueue(entity);
      }
    }

    /// <summary>
    /// Optional, so an effect with no Pool bound is destroyed outright instead.
    /// </summary>
    [Inject(Optional = true)] private Pool _pool;

    public override void Destroy() {
      if (_pool != null) {
        _pool.Return(this);
      }
      else {
        Dispose();
        Object.Destroy(gameObject);
      }
    }
  }
}
