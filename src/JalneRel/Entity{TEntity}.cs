/*
 * Typed entity base with a Guid-taking factory and a queue-based pool. The pool gives a queued
 * entity a new Id when it is reused, and Destroy returns pooled entities to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace JalneRel {
  public abstract class Entity<TEntity> : Entity where TEntity : Entity<TEntity> {
    public class Factory : Factory<Guid, TEntity>, IEntityFactory {
      public TEntity Create(bool pooled) {
        var entity = base.Create(Guid.NewGuid());

        // An unpooled entity loses its pool, so its Destroy disposes it and destroys the
        // GameObject instead of queuing it.
        if (!pooled) {
          entity._pool = null;
        }

        return entity;
      }

      IEntity IEntityFactory.Create(bool pooled) { return Create(pooled); }
    }

    public class Pool : IEntityPool<TEntity> {
      [Inject] private Factory      _factory;
      [Inject] private IResolver    _resolver;
      private readonly Queue<IPooledEntity> _queue = new Queue<IPooledEntity>();

      public IEntity Get(Guid entityId) {
        if (_queue.Any()) {
          var entity = _queue.Dequeue();
          entity.Activate(entityId);
          return entity;
        }

        return _factory.Create(entityId);
      }

      public IEntity Get() { return Get(Guid.NewGuid()); }

      public void Return(IPooledEntity entity) {
        entity.Deactivate();
        _queue.Enqueue(entity);
      }
    }

    [Inject(Optional = true)] private Pool _pool;

    public override void Destroy() {
      // An inactive object has already been deactivated, for example one sitting in the pool, so a
      // second Destroy does nothing.
      if (!gameObject.activeSelf) { return; }

      if (_pool == null) {
        Dispose();
        UnityEngine.Object.Destroy(gameObject);
      }
      else {
        _pool.Return(this);
      }
    }
  }
}
