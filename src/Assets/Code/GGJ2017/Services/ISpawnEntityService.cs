/*
 * Spawns entities by an enum-style type key, either from a factory or from a pool; the constraints
 * limit TEntityEnum to value types such as enums.
 */
using System;
using JalneRel;

namespace Assets.Code.GGJ2017.Services
{
    public interface ISpawnEntityService<TEntityEnum> where TEntityEnum : struct, IComparable, IConvertible, IFormattable
    {
        IEntity SpawnFromFactory(TEntityEnum entityType);
        IEntity SpawnFromPool(TEntityEnum entityType);
    }
}
