using System;
using JalneRel;
using Zenject;

namespace Assets.Code.GGJ2017.Services
{
    /// <summary>
    /// Spawns an entity named by an enum value: the value's TypeOf attribute names the entity
    /// class, whose Factory and Pool the scene binds (BindEntity).
    /// </summary>
    public class SpawnEntityService<TEntityEnum> : ISpawnEntityService<TEntityEnum> where TEntityEnum : struct, IComparable, IConvertible, IFormattable
    {
        private readonly IResolver _resolver;
        private readonly IGenericTypeFactory _genericTypeFactory;

        public SpawnEntityService(IResolver resolver, IGenericTypeFactory genericTypeFactory)
        {
            _resolver = resolver;
            _genericTypeFactory = genericTypeFactory;
        }

        /// <summary>
        /// A new entity that belongs to no pool, so destroying it destroys its game object.
        /// </summary>
        public IEntity SpawnFromFactory(TEntityEnum entityType)
        {
            var factoryType = _genericTypeFactory.MakeGenericType(typeof(Entity<>.Factory), entityType.GetTypeOf());
            return ((IEntityFactory)_resolver.Resolve(factoryType)).Create(false);
        }

        /// <summary>
        /// An entity from the type's pool, which takes it back when it is destroyed.
        /// </summary>
        public IEntity SpawnFromPool(TEntityEnum entityType)
        {
            var poolType = _genericTypeFactory.MakeGenericType(typeof(Entity<>.Pool), entityType.GetTypeOf());
            return ((IEntityPool)_resolver.Resolve(poolType)).Get();
        }
    }
}
