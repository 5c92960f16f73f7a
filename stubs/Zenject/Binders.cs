// Stand-in for the DI library (Zenject): the binding chain (Bind(...).To(...).AsSingle()...) and what a binding makes.
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree;
using UnityEngine;

namespace Zenject
{
    enum BindingKind
    {
        Construct,
        Component,
        Method,
        Instance,
        Factory
    }

    class Binding
    {
        internal readonly DiContainer Container;
        internal readonly List<Type> Contracts;
        internal BindingKind Kind;
        internal List<Type> Concretes;
        internal GameObject GameObject;
        internal Func<InjectContext, object> Method;
        internal object Instance;
        internal bool InjectInstance;
        internal FactoryCreator Creator;
        internal bool Single;
        internal bool NonLazy;
        internal List<TypeValuePair> Args = new List<TypeValuePair>();
        internal BindingCondition Condition;
        readonly Dictionary<Type, object> _made = new Dictionary<Type, object>();

        internal Binding(DiContainer container, List<Type> contracts)
        {
            Container = container;
            Contracts = contracts;
        }

        // What the binding yields: one instance per concrete type (the contracts themselves without
        // To), or one value for the other kinds.
        internal List<Type> Slots()
        {
            if (Kind == BindingKind.Construct || Kind == BindingKind.Component)
            {
                return Concretes ?? Contracts;
            }
            return Contracts.Take(1).ToList();
        }

        internal object Get(Type concrete, InjectContext context)
        {
            if (Kind == BindingKind.Instance)
            {
                if (InjectInstance)
                {
                    Container.Inject(Instance);
                }
                return Instance;
            }
            if (Single && Kind == BindingKind.Construct)
            {
                return Container.Single(concrete, this);
            }
            object made;
            if (Single && _made.TryGetValue(concrete, out made))
            {
                return made;
            }
            switch (Kind)
            {
                case BindingKind.Component:
                    var component = GameObject.GetComponent(concrete);
                    if (component == null)
                    {
                        component = GameObject.AddComponent(concrete);
                    }
                    Container.Inject(component);
                    made = component;
                    break;
                case BindingKind.Method:
                    made = Method(context);
                    break;
                case BindingKind.Factory:
                    made = Container.Instantiate(concrete, new List<TypeValuePair>());
                    ((IFactoryTarget)made).Creator = Creator;
                    break;
                default:
                    made = Container.Instantiate(concrete, new List<TypeValuePair>(Args));
                    break;
            }
            if (Single)
            {
                _made[concrete] = made;
            }
            return made;
        }
    }

    public class ConcreteBinder
    {
        internal readonly Binding Binding;

        internal ConcreteBinder(Binding binding)
        {
            Binding = binding;
        }

        public ConcreteBinder To<TConcrete>()
        {
            Binding.Concretes = new List<Type> { typeof(TConcrete) };
            return this;
        }

        // Every concrete type the selection finds, each made once per container.
        public ConcreteBinder To(Action<ConventionBinder> select)
        {
            var convention = new ConventionBinder();
            select(convention);
            Binding.Concretes = convention.Types();
            // Here every convention binding is forced to one instance per type. In Zenject a
            // convention binding stays transient unless AsSingle follows.
            Binding.Single = true;
            return this;
        }

        // The component of that type on the object, added when it is missing.
        public ConcreteBinder FromComponent(GameObject gameObject)
        {
            Binding.Kind = BindingKind.Component;
            Binding.GameObject = gameObject;
            return this;
        }

        public ConcreteBinder AsSingle()
        {
            Binding.Single = true;
            return this;
        }

        // Matched by type to constructor, field and method parameters before the container is asked.
        public ConcreteBinder WithArguments(params object[] args)
        {
            Binding.Args = InjectUtil.CreateArgList(args);
            return this;
        }

        // Made once the container is installed.
        public ConcreteBinder NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }

        public ConcreteBinder WhenInjectedInto<T>()
        {
            Binding.Condition = context => context.ObjectType != null && typeof(T).IsAssignableFrom(context.ObjectType);
            return this;
        }
    }

    public class ConcreteBinder<TContract> : ConcreteBinder
    {
        internal ConcreteBinder(Binding binding) : base(binding)
        {
        }

        public ConcreteBinder FromMethod(Func<InjectContext, TContract> method)
        {
            Binding.Kind = BindingKind.Method;
            Binding.Method = context => method(context);
            return this;
        }

        // The getter applied to the TObj resolved from the container the binding is in.
        public ConcreteBinder FromResolveGetter<TObj>(Func<TObj, TContract> getter)
        {
            var container = Binding.Container;
            Binding.Kind = BindingKind.Method;
            Binding.Method = context => getter((TObj)container.Resolve(typeof(TObj)));
            return this;
        }
    }

    public class ConventionBinder
    {
        Type _baseType;

        internal ConventionBinder()
        {
        }

        /// <summary>
        /// In this stub AllTypes changes nothing, so DerivingFrom must follow, because Types throws
        /// without it. In Zenject, AllTypes alone already selects every type.
        /// </summary>
        public ConventionBinder AllTypes()
        {
            return this;
        }

        public ConventionBinder DerivingFrom<T>()
        {
            _baseType = typeof(T);
            return this;
        }

        internal List<Type> Types()
        {
            if (_baseType == null)
            {
                throw new InvalidOperationException("DI stand-in: a convention binding needs AllTypes().DerivingFrom<T>().");
            }
            return TypeHelper.ConcreteTypesDerivingFrom(_baseType);
        }
    }

    public class FactoryBinder
    {
        readonly FactoryCreator _creator;

        internal FactoryBinder(FactoryCreator creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// The body is empty, so this call changes nothing in the stub. In Zenject it makes the
        /// factory resolve its value from a subcontainer built for each new object.
        /// </summary>
        public FactoryBinder FromSubContainerResolve()
        {
            return this;
        }

        // The factory's value type is taken from the copy.
        public FactoryBinder ByPrefab(GameObject prefab)
        {
            _creator.ByPrefab = true;
            _creator.Prefab = prefab;
            return this;
        }

        public FactoryBinder ByPrefab<T>(GameObject prefab)
        {
            ByPrefab(prefab);
            _creator.ResultType = typeof(T);
            return this;
        }

        public FactoryBinder UnderGameObjectGroup(string name)
        {
            _creator.GroupName = name;
            return this;
        }
    }
}
