// Stand-in for the DI library (Zenject): the Inject attribute, injection contexts, arguments, IResolver, IFactory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InjectAttribute : Attribute
    {
        public bool Optional { get; set; }
    }

    // What is being injected: the member's type and the object it goes into (ObjectType and
    // ObjectInstance are null for a plain Resolve).
    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public Type ObjectType;
        public object ObjectInstance;
    }

    public class TypeValuePair
    {
        public Type Type;
        public object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }
    }

    public static class InjectUtil
    {
        public static List<TypeValuePair> CreateArgList(IEnumerable<object> args)
        {
            return args.Select(arg => new TypeValuePair(arg == null ? typeof(object) : arg.GetType(), arg)).ToList();
        }

        // Takes the first argument whose type fits out of the list, so each argument is used once.
        public static bool PopValueWithType(List<TypeValuePair> extraArgs, Type type, out object value)
        {
            for (var i = 0; i < extraArgs.Count; i++)
            {
                if (type.IsAssignableFrom(extraArgs[i].Type))
                {
                    value = extraArgs[i].Value;
                    extraArgs.RemoveAt(i);
                    return true;
                }
            }
            value = null;
            return false;
        }
    }

    public interface IFactory
    {
    }

    public interface IResolver
    {
        T Resolve<T>();
        object Resolve(Type type);
        List<T> ResolveAll<T>();
    }
}
