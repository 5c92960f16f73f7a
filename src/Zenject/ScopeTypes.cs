/*
 * Chooses how long a bound instance lives: a new one each time, one shared instance, or a cached
 * one.
 */
using ModestTree;
using ModestTree.Util;
using System.Diagnostics.Contracts;

namespace Zenject
{
    public enum ScopeTypes
    {
        Transient,
        Singleton,
        Cached
    }
}
