/*
 * Keeps items in a HashSet and reports changes through subjects that the Observe methods hand out.
 * Add and Remove touch the subjects only when membership really changed. They raise the item event
 * before the count event, so a count subscriber already sees the set updated. Nothing here raises
 * the reset stream; Dispose only completes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// A set that raises an event for each item added or removed and for each change of its count.
    /// </summary>
    public class ReactiveSet<T> : IReactiveSet<T>
    {
        private readonly HashSet<T> _items = new HashSet<T>();
        private readonly Subject<SetAddEvent<T>> _add = new Subject<SetAddEvent<T>>();
        private readonly Subject<SetRemoveEvent<T>> _remove = new Subject<SetRemoveEvent<T>>();
        private readonly Subject<int> _countChanged = new Subject<int>();
        private readonly Subject<Unit> _reset = new Subject<Unit>();

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Add(T item)
        {
            // A duplicate, by the HashSet's equality, returns false and raises nothing: adding x
            // twice gives true, then false, and one count event of 1.
            if (!_items.Add(item)) return false;

            _add.OnNext(new SetAddEvent<T>(item));
            _countChanged.OnNext(_items.Count);
            return true;
        }

        public bool Remove(T item)
        {
            if (!_items.Remove(item)) return false;

            _remove.OnNext(new SetRemoveEvent<T>(item));
            _countChanged.OnNext(_items.Count);
            return true;
        }

        public IObservable<int> ObserveCountChanged()
        {
            return _countChanged;
        }

        public IObservable<SetAddEvent<T>> ObserveAdd()
        {
            return _add;
        }

        public IObservable<SetRemoveEvent<T>> ObserveRemove()
        {
            return _remove;
        }

        public IObservable<Unit> ObserveReset()
        {
            return _reset;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // This enumerates the live HashSet, so an Add or Remove during the loop makes it
            // throw.
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Completes every stream; the items stay.
        /// </summary>
        public virtual void Dispose()
        {
            _add.OnCompleted();
            _remove.OnCompleted();
            _countChanged.OnCompleted();
            _reset.OnCompleted();
        }
    }
}
