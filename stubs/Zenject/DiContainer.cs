// Stand-in for the DI library (Zenject): the container, resolution through parent containers, and injection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ModestTree;
using UnityEngine;

namespace Zenject
{
    public class DiContainer : IResolver
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Objects already injected (each object is injected once), and the [Inject] members per type.
        static readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();
        static readonly Dictionary<Type, InjectMembers> MembersByType = new Dictionary<Type, InjectMembers>();

        readonly DiContainer _parent;
        readonly List<Binding> _bindings = new List<Binding>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        readonly HashSet<Type> _making = new HashSet<Type>();
        readonly List<IDisposable> _disposables = new List<IDisposable>();

        public DiContainer() : this(null)
        {
        }

        DiContainer(DiContainer parent)
        {
            _parent = parent;
            BindInstance(new[] { typeof(DiContainer), typeof(IResolver) }, this, false);
        }

        internal DiContainer CreateSubContainer()
        {
            return new DiContainer(this);
        }

        public ConcreteBinder<TContract> Bind<TContract>()
        {
            return new ConcreteBinder<TContract>(AddBinding(new[] { typeof(TContract) }));
        }

        public ConcreteBinder Bind(params Type[] contracts)
        {
            return new ConcreteBinder(AddBinding(contracts));
        }

        public ConcreteBinder BindAllInterfaces<T>()
        {
            return Bind(typeof(T).GetInterfaces());
        }

        public ConcreteBinder BindAllInterfacesAndSelf<T>()
        {
            return Bind(typeof(T).GetInterfaces().Concat(new[] { typeof(T) }).ToArray());
        }

        public FactoryBinder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue>
        {
            return BindFactory(typeof(TValue), typeof(TFactory));
        }

        public FactoryBinder BindFactory<TParam, TValue, TFactory>() where TFactory : Factory<TParam, TValue>
        {
            return BindFactory(typeof(TValue), typeof(TFactory));
        }

        FactoryBinder BindFactory(Type valueType, Type factoryType)
        {
            var creator = new FactoryCreator(this, valueType);
            var binding = AddBinding(new[] { factoryType });
            binding.Kind = BindingKind.Factory;
            binding.Creator = creator;
            binding.Single = true;
            return new FactoryBinder(creator);
        }

        Binding AddBinding(IEnumerable<Type> contracts)
        {
            var binding = new Binding(this, contracts.ToList());
            _bindings.Add(binding);
            return binding;
        }

        internal void BindInstance(IEnumerable<Type> contracts, object instance, bool inject)
        {
            var binding = AddBinding(contracts);
            binding.Kind = BindingKind.Instance;
            binding.Instance = instance;
            binding.InjectInstance = inject;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            return Resolve(new InjectContext { Container = this, MemberType = type }, false, null);
        }

        // Null when nothing binds the type.
        public object TryResolve(Type type)
        {
            return Resolve(new InjectContext { Container = this, MemberType = type }, true, null);
        }

        public List<T> ResolveAll<T>()
        {
            return ((IEnumerable)Resolve(typeof(List<T>))).Cast<T>().ToList();
        }

        // The nearest container with a matching binding wins; a List<T> nobody binds gathers every T
        // of the nearest container that has any (empty when none has).
        internal object Resolve(InjectContext context, bool optional, string member)
        {
            var type = context.MemberType;
            for (var container = this; container != null; container = container._parent)
            {
                var found = container.Find(type, context);
                if (found.Count > 1)
                {
                    throw new InvalidOperationException($"DI stand-in: {found.Count} bindings match {TypeHelper.PrettyName(type)}{Describe(context, member)}; expected one.");
                }
                if (found.Count == 1)
                {
                    return found[0]();
                }
            }
            if (TypeHelper.IsList(type))
            {
                return ResolveList(type, context);
            }
            if (optional)
            {
                return null;
            }
            throw new InvalidOperationException($"DI stand-in: cannot resolve {TypeHelper.PrettyName(type)}{Describe(context, member)}: nothing binds it.");
        }

        object ResolveList(Type listType, InjectContext context)
        {
            var list = (IList)Activator.CreateInstance(listType);
            var elementContext = new InjectContext
            {
                Container = context.Container,
                MemberType = listType.GetGenericArguments()[0],
                ObjectType = context.ObjectType,
                ObjectInstance = context.ObjectInstance
            };
            for (var container = this; container != null; container = container._parent)
            {
                var found = container.Find(elementContext.MemberType, elementContext);
                if (found.Count > 0)
                {
                    foreach (var get in found)
                    {
                        list.Add(get());
                    }
                    break;
                }
            }
            return list;
        }

        List<Func<object>> Find(Type contract, InjectContext context)
        {
            var found = new List<Func<object>>();
            foreach (var binding in _bindings)
            {
                if (binding.Contracts.Contains(contract) && (binding.Condition == null || binding.Condition(context)))
                {
                    foreach (var concrete in binding.Slots())
                    {
                        found.Add(() => binding.Get(concrete, context));
                    }
                }
            }
            return found;
        }

        static string Describe(InjectContext context, string member)
        {
            if (context.ObjectType == null)
            {
                return "";
            }
            return $" for {member ?? "a member"} of {TypeHelper.PrettyName(context.ObjectType)}";
        }

        // One instance per concrete type and container, whatever contracts it was bound to.
        internal object Single(Type concrete, Binding binding)
        {
            object single;
            if (_singles.TryGetValue(concrete, out single))
            {
                return single;
            }
            if (!_making.Add(concrete))
            {
                throw new InvalidOperationException($"DI stand-in: circular dependency while making {TypeHelper.PrettyName(concrete)}.");
            }
            try
            {
                single = Instantiate(concrete, new List<TypeValuePair>(binding.Args));
            }
            finally
            {
                _making.Remove(concrete);
            }
            _singles[concrete] = single;
            if (single is IDisposable && binding.Contracts.Contains(typeof(IDisposable)))
            {
                _disposables.Add((IDisposable)single);
            }
            return single;
        }

        internal void MakeNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                foreach (var concrete in binding.Slots())
                {
                    binding.Get(concrete, new InjectContext { Container = this, MemberType = binding.Contracts.FirstOrDefault() });
                }
            }
        }

        // Disposes, newest first, the singles this container made for an IDisposable contract.
        internal void DisposeSingles()
        {
            var disposables = Enumerable.Reverse(_disposables).ToList();
            _disposables.Clear();
            foreach (var disposable in disposables)
            {
                try
                {
                    disposable.Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The public constructor with the most parameters, then the [Inject] members.
        internal object Instantiate(Type type, List<TypeValuePair> args)
        {
            if (type.IsAbstract || type.IsInterface || typeof(Component).IsAssignableFrom(type))
            {
                throw new InvalidOperationException($"DI stand-in: cannot construct {TypeHelper.PrettyName(type)} (abstract, interface or component; bind it To a class, FromComponent or through a ZenjectBinding).");
            }
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            object instance;
            if (constructor == null)
            {
                if (!type.IsValueType)
                {
                    throw new InvalidOperationException($"DI stand-in: {TypeHelper.PrettyName(type)} has no public constructor.");
                }
                instance = Activator.CreateInstance(type);
            }
            else
            {
                instance = constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, Arguments(constructor, type, null, args), null);
            }
            Inject(instance, args);
            return instance;
        }

        internal void Inject(object instance, List<TypeValuePair> args = null)
        {
            object seen;
            // The Injected table is shared by every container, so an object injected once is
            // skipped by any later Inject call. In Zenject, each Inject call fills the members and
            // calls the [Inject] methods again.
            if (instance == null || Injected.TryGetValue(instance, out seen))
            {
                return;
            }
            Injected.Add(instance, null);
            var type = instance.GetType();
            var members = MembersOf(type);
            foreach (var field in members.Fields)
            {
                var optional = field.GetCustomAttribute<InjectAttribute>().Optional;
                var value = Value(field.FieldType, instance, optional, args, field.Name);
                if (value != null || !field.FieldType.IsValueType)
                {
                    field.SetValue(instance, value);
                }
            }
            foreach (var property in members.Properties)
            {
                var optional = property.GetCustomAttribute<InjectAttribute>().Optional;
                var value = Value(property.PropertyType, instance, optional, args, property.Name);
                var setter = property.GetSetMethod(true);
                if (setter == null)
                {
                    throw new InvalidOperationException($"DI stand-in: [Inject] property {property.Name} of {TypeHelper.PrettyName(type)} has no setter.");
                }
                if (value != null || !property.PropertyType.IsValueType)
                {
                    setter.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
                }
            }
            foreach (var method in members.Methods)
            {
                method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, Arguments(method, type, instance, args), null);
            }
        }

        object[] Arguments(MethodBase method, Type objectType, object instance, List<TypeValuePair> args)
        {
            return method.GetParameters().Select(p =>
            {
                var value = Value(p.ParameterType, objectType, instance, p.HasDefaultValue, args, "parameter " + p.Name + " of " + method.Name);
                return value == null && p.HasDefaultValue ? p.DefaultValue : value;
            }).ToArray();
        }

        object Value(Type type, object instance, bool optional, List<TypeValuePair> args, string member)
        {
            return Value(type, instance.GetType(), instance, optional, args, member);
        }

        // Given arguments first, then the containers.
        object Value(Type type, Type objectType, object instance, bool optional, List<TypeValuePair> args, string member)
        {
            object value;
            if (args != null && InjectUtil.PopValueWithType(args, type, out value))
            {
                return value;
            }
            var context = new InjectContext { Container = this, MemberType = type, ObjectType = objectType, ObjectInstance = instance };
            return Resolve(context, optional, member);
        }

        // Fields and properties, then methods, each from the base class down.
        static InjectMembers MembersOf(Type type)
        {
            lock (MembersByType)
            {
                InjectMembers members;
                if (MembersByType.TryGetValue(type, out members))
                {
                    return members;
                }
                members = new InjectMembers();
                var seen = new HashSet<MethodInfo>();
                foreach (var t in TypeHelper.BaseFirst(type))
                {
                    members.Fields.AddRange(t.GetFields(Declared).Where(f => f.IsDefined(typeof(InjectAttribute), false)));
                    members.Properties.AddRange(t.GetProperties(Declared).Where(p => p.IsDefined(typeof(InjectAttribute), false)));
                    members.Methods.AddRange(t.GetMethods(Declared).Where(m => m.IsDefined(typeof(InjectAttribute), false) && seen.Add(m.GetBaseDefinition())));
                }
                MembersByType[type] = members;
                return members;
            }
        }

        class InjectMembers
        {
            public readonly List<FieldInfo> Fields = new List<FieldInfo>();
            public readonly List<PropertyInfo> Properties = new List<PropertyInfo>();
            public readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }
    }
}
