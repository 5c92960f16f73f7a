/*
 * Typed factory interfaces that take zero to three parameters, each one also implementing the
 * non-generic IFactory; the produced value type always comes last in the generic list.
 */
using ModestTree;
using ModestTree.Util;
using System;
using UnityObject = UnityEngine.Object;
using System.Diagnostics.Contracts;
using UnityEngine.Scripting;

namespace Zenject
{
    public interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    /// <summary>
    /// For example, IFactory&lt;int, string&gt; has Create(int), which returns a string.
    /// </summary>
    public interface IFactory<TParam1, TValue> : IFactory
    {
        TValue Create(TParam1 param);
    }

    public interface IFactory<TParam1, TParam2, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }
}
