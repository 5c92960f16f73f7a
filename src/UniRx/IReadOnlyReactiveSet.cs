/*
 * Read-only reactive set: enumerate its items, read the count, and observe count changes,
 * additions, removals and resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveSet<T> : IEnumerable<T>
    {
        int Count { get; }
        /// <summary>
        /// Inside namespace UniRx, IObservable resolves to UniRx's own type ahead of the one
        /// imported from System.
        /// </summary>
        IObservable<int> ObserveCountChanged();
        IObservable<SetAddEvent<T>> ObserveAdd();
        IObservable<SetRemoveEvent<T>> ObserveRemove();
        IObservable<Unit> ObserveReset();
    }
}
