// Stand-in for the DI library (Zenject): Factory<T>, Factory<TParam, T> and what a bound factory creates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    interface IFactoryTarget
    {
        FactoryCreator Creator { set; }
    }

    public class Factory<TValue> : IFactory<TValue>, IFactoryTarget
    {
        FactoryCreator _creator;

        FactoryCreator IFactoryTarget.Creator { set { _creator = value; } }

        public TValue Create()
        {
            return (TValue)FactoryCreator.Of(_creator, GetType()).Create(new List<TypeValuePair>());
        }
    }

    public class Factory<TParam, TValue> : IFactory<TParam, TValue>, IFactoryTarget
    {
        FactoryCreator _creator;

        FactoryCreator IFactoryTarget.Creator { set { _creator = value; } }

        public TValue Create(TParam param)
        {
            var args = new List<TypeValuePair> { new TypeValuePair(typeof(TParam), param) };
            return (TValue)FactoryCreator.Of(_creator, GetType()).Create(args);
        }
    }

    class FactoryCreator
    {
        readonly DiContainer _container;
        internal Type ResultType;
        internal bool ByPrefab;
        internal GameObject Prefab;
        internal string GroupName;
        GameObject _group;

        internal FactoryCreator(DiContainer container, Type valueType)
        {
            _container = container;
            ResultType = valueType;
        }

        internal static FactoryCreator Of(FactoryCreator creator, Type factoryType)
        {
            if (creator == null)
            {
                throw new InvalidOperationException($"DI stand-in: {factoryType.Name} was not made by a container's BindFactory.");
            }
            return creator;
        }

        // Without ByPrefab the value is constructed with the arguments. With it: an inactive copy of the
        // prefab under the group object, a sub-container holding the arguments, the copy's installers,
        // ZenjectBindings, injection and NonLazy bindings, then the copy is activated.
        internal object Create(List<TypeValuePair> args)
        {
            if (!ByPrefab)
            {
                return _container.Instantiate(ResultType, args);
            }
            if (Prefab == null)
            {
                throw new InvalidOperationException($"DI stand-in: the prefab for {ResultType.Name} is missing.");
            }
            var active = Prefab.activeSelf;
            var parent = GroupName == null ? null : Group().transform;
            GameObject copy;
            Prefab.SetActive(false);
            try
            {
                copy = UnityEngine.Object.Instantiate(Prefab, parent);
            }
            finally
            {
                Prefab.SetActive(active);
            }
            var container = _container.CreateSubContainer();
            foreach (var arg in args)
            {
                container.BindInstance(new[] { arg.Type }, arg.Value, false);
            }
            var context = copy.GetComponent<GameObjectContext>();
            if (context != null)
            {
                context.Container = container;
            }
            ContextRunner.Run(container, copy.transform);
            copy.SetActive(active);
            var result = copy.GetComponent(ResultType);
            if (result == null)
            {
                result = copy.GetComponentsInChildren(ResultType, true).FirstOrDefault();
            }
            if (result == null)
            {
                throw new InvalidOperationException($"DI stand-in: the copy of prefab {Prefab.name} has no {ResultType.Name} component.");
            }
            return result;
        }

        // A scene object of that name, made when missing.
        GameObject Group()
        {
            if (_group == null)
            {
                _group = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == GroupName);
            }
            if (_group == null)
            {
                _group = new GameObject(GroupName);
            }
            return _group;
        }
    }
}
