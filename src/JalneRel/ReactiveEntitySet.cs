using System;
using System.Collections.Generic;
using UniRx;

namespace JalneRel
{
    /// <summary>
    /// A reactive set of entities; an entity leaves the set when it is destroyed or returned to its
    /// pool (its stream completes).
    /// </summary>
    public class ReactiveEntitySet : ReactiveSet<IEntity>
    {
        private readonly Dictionary<IEntity, IDisposable> _lifetimes = new Dictionary<IEntity, IDisposable>();

        public ReactiveEntitySet()
        {
            ObserveAdd().Subscribe( e => _lifetimes[ e.Value ] = e.Value.Subscribe( _ => { }, () => Remove( e.Value ) ) );
            ObserveRemove().Subscribe( e => EndLifetime( e.Value ) );
        }

        public override void Dispose()
        {
            foreach ( var lifetime in _lifetimes.Values )
            {
                lifetime.Dispose();
            }

            _lifetimes.Clear();
            base.Dispose();
        }

        private void EndLifetime( IEntity entity )
        {
            IDisposable lifetime;
            if ( _lifetimes.TryGetValue( entity, out lifetime ) )
            {
                _lifetimes.Remove( entity );
                lifetime.Dispose();
            }
        }
    }
}
