/*
 * Returns a prefab as a plain UnityEngine.Object.
 */
using ModestTree;
using ModestTree.Util;
using System;
using System.Diagnostics.Contracts;
using UnityEngine.Scripting;

namespace Zenject
{
    public interface IPrefabProvider
    {
        UnityEngine.Object GetPrefab();
    }
}
