using System;
using System.Collections.Generic;

namespace JalneRel
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void Apply<T>( this IEnumerable<T> source, Action<T> action )
        {
            foreach ( var item in source )
            {
                action( item );
            }
        }

        /// <summary>
        /// Walks the children of each item depth first and yields them before the item itself, so
        /// what an item depends on comes before it. The items of source are yielded only with
        /// includeRoot. Children are always yielded; a cycle never ends.
        /// </summary>
        public static IEnumerable<T> RecursiveSelectMany<T>( this IEnumerable<T> source, Func<T, IEnumerable<T>> childSelector, bool includeRoot = false )
        {
            foreach ( var item in source )
            {
                foreach ( var child in childSelector( item ).RecursiveSelectMany( childSelector, true ) )
                {
                    yield return child;
                }

                if ( includeRoot )
                {
                    yield return item;
                }
            }
        }
    }
}
