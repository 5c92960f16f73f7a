using System;

namespace UniRx
{
    public interface IReactiveSet<T> : IReadOnlyReactiveSet<T>, IDisposable
    {
        /// <summary>
        /// False when the item is already in the set; nothing is raised then.
        /// </summary>
        bool Add(T item);
        bool Remove(T item);
    }
}
