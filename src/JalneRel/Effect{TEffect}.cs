/*
 * Typed effect base that adds a factory and a queue-based pool: Get reactivates a queued effect or
 * creates a new one, and Return deactivates an effect and queues it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace JalneRel {
  public abstract class Effect<TEffect> : Effect where TEffect : Effect<TEffect> {
    public class Factory : Factory<TEffect>, IEffectFactory {
      IEffect IEffectFactory.Create() { return Create(); }
    }

    public class Pool : IEffectPool<TEffect> {
      [Inject] private Factory      _factory;
      [Inject] private IResolver    _resolver;
      private readonly Queue<IPooledEffect> _queue = new Queue<IPooledEffect>();

      public IEffect Get() {
        if (_queue.Any()) {
          var effect = _queue.Dequeue();
          effect.Activate();
          return effect;
        }

        return _factory.Create();
      }

      public void Return(IPooledEffect effect) {
        effect.Deactivate();
        _queue.Enqueue(effect);
      }
    }

    [Inject(Optional = true)] private Pool _pool;

    /// <summary>
    /// Effects with an injected pool go back to it for reuse; others are disposed and their
    /// GameObject destroyed.
    /// </summary>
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
