/*
 * Instantiates a prefab with extra arguments, naming the GameObject and its group. Instantiate
 * returns an IEnumerator<GameObject>, so the caller has to step through it to get the object.
 */
using System.Collections.Generic;
using ModestTree;
using ModestTree.Util;
using UnityEngine;
using System;

namespace Zenject
{
    public interface IPrefabInstantiator
    {
        List<TypeValuePair> ExtraArguments { get; }

        string GameObjectName { get; }

        string GameObjectGroupName { get; }

        IEnumerator<GameObject> Instantiate(List<TypeValuePair> args);

        UnityEngine.Object GetPrefab();
    }
}
