// Stand-in for the DI library (Zenject): its helper namespaces ModestTree and ModestTree.Util (the stand-in's own helpers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace ModestTree
{
    public static class TypeHelper
    {
        public static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static List<Type> BaseFirst(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            return chain;
        }

        // Concrete classes of the loaded assemblies that derive from (or implement) the type, in a fixed order.
        public static List<Type> ConcreteTypesDerivingFrom(Type baseType)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(TypesOf)
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != baseType && baseType.IsAssignableFrom(t))
                .OrderBy(t => t.Assembly.FullName, StringComparer.Ordinal)
                .ThenBy(t => t.FullName, StringComparer.Ordinal)
                .ToList();
        }

        static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public static string PrettyName(Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }
            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(PrettyName)) + ">";
        }
    }
}

namespace ModestTree.Util
{
    public static class HierarchyHelper
    {
        // The root objects of the scene, in the engine's order.
        public static List<Transform> SceneRoots()
        {
            var roots = new List<Transform>();
            var seen = new HashSet<Transform>();
            foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (seen.Add(transform.root))
                {
                    roots.Add(transform.root);
                }
            }
            return roots;
        }

        // The behaviours of the hierarchy that belong to its context, inactive ones too; an object with
        // its own GameObjectContext (other than a context root) goes to nested instead.
        public static void Collect(Transform transform, bool isContextRoot, List<MonoBehaviour> owned, List<GameObjectContext> nested)
        {
            var context = transform.GetComponent<GameObjectContext>();
            if (context != null && !isContextRoot)
            {
                nested.Add(context);
                return;
            }
            owned.AddRange(transform.GetComponents<MonoBehaviour>());
            for (var i = 0; i < transform.childCount; i++)
            {
                Collect(transform.GetChild(i), false, owned, nested);
            }
        }
    }
}
