/*
 * Keeps entities by Guid and lets callers ask for an entity before it exists. A lookup returns an
 * observable that yields the entity at once if it is registered. Otherwise it returns a pending
 * subject shared by everyone waiting on that id. Registering pushes the entity to that subject,
 * completes and discards the subject, and returns a handle whose disposal removes the entity.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace JalneRel
{
    public class EntityRegistryService : IEntityRegistryService
    {
        /// <summary>
        /// Pending lookups keyed by id; the first lookup of an unknown id creates the subject and
        /// later lookups reuse it until the entity registers.
        /// </summary>
        private readonly IDictionary<Guid, Subject<IEntity>> _promises = new Dictionary<Guid, Subject<IEntity>>();

        private readonly IDictionary<Guid, IEntity> _entities = new Dictionary<Guid, IEntity>();

        UniRx.IObservable<IEntity> IEntityRegistryService.this[ Guid entityId ]
        {
            get
            {
                return !_entities.ContainsKey( entityId ) ? CreatePromise( entityId ) : Observable.Return( _entities[ entityId ] );
            }
        }

        public IEnumerable<IEntity> Entities { get { return _entities.Values; } }

        public IDisposable Register( IEntity entity )
        {
            if ( _entities.ContainsKey( entity.Id ) )
            {
                throw new ArgumentException( string.Format( "Entity {0} already registered", entity.Id ) );
            }

            // Stored before the promise is fulfilled, so code reacting to the pushed entity
            // already finds it in the registry.
            _entities[ entity.Id ] = entity;

            FulfillPromise( entity );

            // Disposing only removes the entity; a later lookup of the same id starts a new
            // pending subject.
            return Disposable.Create( () =>
            {
                _entities.Remove( entity.Id );
            } );
        }

        private UniRx.IObservable<IEntity> CreatePromise( Guid entityId )
        {
            if ( !_promises.ContainsKey( entityId ) )
            {
                _promises[ entityId ] = new Subject<IEntity>();
            }

            return _promises[ entityId ];
        }

        private void FulfillPromise( IEntity entity )
        {
            if ( !_promises.ContainsKey( entity.Id ) )
            {
                return;
            }

            var subject = _promises[ entity.Id ];
            subject.OnNext( entity );
            subject.OnCompleted();
            subject.Dispose();
            _promises.Remove( entity.Id );
        }
    }
}
