// Stand-in for the DI library (Zenject): the scene side (SceneContext, GameObjectContext, ZenjectBinding, MonoInstaller).
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree.Util;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        internal DiContainer container;

        protected DiContainer Container
        {
            get { return container; }
        }

        public virtual void InstallBindings()
        {
        }
    }

    // Binds the listed components of its object to their own type, their interfaces, or both.
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes
        {
            Self,
            AllInterfaces,
            AllInterfacesAndSelf
        }

        public Component[] Components;
        public BindTypes BindType;

        internal void Bind(DiContainer container)
        {
            foreach (var component in Components ?? new Component[0])
            {
                if (component == null)
                {
                    continue;
                }
                var type = component.GetType();
                var contracts = BindType == BindTypes.Self ? new[] { type } : type.GetInterfaces();
                if (BindType == BindTypes.AllInterfacesAndSelf)
                {
                    contracts = contracts.Concat(new[] { type }).ToArray();
                }
                container.BindInstance(contracts, component, true);
            }
        }
    }

    // The host calls Run once the scene is built.
    public class SceneContext : MonoBehaviour
    {
        [NonSerialized] public DiContainer Container;
        bool _ran;

        /// <summary>
        /// Nothing calls this from Awake in this stub, unlike Zenject's SceneContext, which runs
        /// itself on Awake when autoRun is on.
        /// </summary>
        public void Run()
        {
            if (_ran)
            {
                throw new InvalidOperationException("DI stand-in: SceneContext.Run was already called.");
            }
            _ran = true;
            Container = Container ?? new DiContainer();
            var owned = new List<MonoBehaviour>();
            var nested = new List<GameObjectContext>();
            foreach (var root in HierarchyHelper.SceneRoots())
            {
                HierarchyHelper.Collect(root, false, owned, nested);
            }
            ContextRunner.Run(Container, owned, nested);
        }

        void OnDestroy()
        {
            if (Container != null)
            {
                Container.DisposeSingles();
            }
        }
    }

    // A sub-container for its object and children (a scene entity, or a prefab copy made by a factory).
    public class GameObjectContext : MonoBehaviour
    {
        [NonSerialized] public DiContainer Container;

        void OnDestroy()
        {
            if (Container != null)
            {
                Container.DisposeSingles();
            }
        }
    }

    static class ContextRunner
    {
        internal static void Run(DiContainer container, Transform root)
        {
            var owned = new List<MonoBehaviour>();
            var nested = new List<GameObjectContext>();
            HierarchyHelper.Collect(root, true, owned, nested);
            Run(container, owned, nested);
        }

        // Installers, ZenjectBindings, injection of the context's behaviours, the nested contexts, then
        // the NonLazy bindings.
        internal static void Run(DiContainer container, List<MonoBehaviour> owned, List<GameObjectContext> nested)
        {
            foreach (var installer in owned.OfType<MonoInstaller>())
            {
                installer.container = container;
                installer.InstallBindings();
            }
            foreach (var binding in owned.OfType<ZenjectBinding>())
            {
                binding.Bind(container);
            }
            foreach (var behaviour in owned)
            {
                if (behaviour != null)
                {
                    container.Inject(behaviour);
                }
            }
            foreach (var context in nested)
            {
                context.Container = container.CreateSubContainer();
                Run(context.Container, context.transform);
            }
            container.MakeNonLazy();
        }
    }
}
