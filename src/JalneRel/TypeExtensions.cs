/*
 * Reflection helpers that match a type against a base class, an interface or an open generic
 * definition, plus default values and attribute lookup. GetImplementingType walks the type's class
 * chain and then its interfaces. It returns the first generic type whose definition matches, or
 * the base type itself when that is assignable. Implements and IsGenericTypeOf both build on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JalneRel
{
    public static class TypeExtensions
    {
        public static object GetDefaultValue(this Type t)
        {
            if (t.IsGenericTypeDefinition)
            {
                throw new Exception("Cannot get default value of generic type definition.");
            }

            // Value types come from Activator, which yields their zeroed default, such as 0 for
            // int; classes and interfaces give null.
            return (t.IsClass || t.IsInterface) ? null : Activator.CreateInstance(t);
        }

        public static bool IsGenericTypeOf(this Type t, Type genericDefinition)
        {
            return t.Implements(genericDefinition);
        }

        public static bool IsGenericTypeOf(this Type t, Type genericDefinition, out Type[] genericParameters)
        {
            var matchedType = t.GetImplementingType(genericDefinition);
            if (matchedType == null)
            {
                // On no match the out array is empty rather than null.
                genericParameters = new Type[] { };
                return false;
            }

            // For List<int> against IEnumerable<> this gives { int }, taken from the matched
            // IEnumerable<int> interface rather than from List itself.
            genericParameters = matchedType.GetGenericArguments();
            return true;
        }

        /// <summary>
        /// Gives default(T), null for attribute classes, when the member has no such attribute.
        /// </summary>
        public static T GetCustomAttribute<T>(this MemberInfo memberInfo, bool inherit = true)
        {
            return memberInfo.GetCustomAttributes<T>(inherit).FirstOrDefault();
        }

        public static IEnumerable<T> GetCustomAttributes<T>(this MemberInfo memberInfo, bool inherit = true)
        {
            return memberInfo.GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }

        public static T GetCustomAttribute<T>(this ParameterInfo parameterInfo, bool inherit = true)
        {
            return parameterInfo.GetCustomAttributes<T>(inherit).FirstOrDefault();
        }

        public static IEnumerable<T> GetCustomAttributes<T>(this ParameterInfo parameterInfo, bool inherit = true)
        {
            return parameterInfo.GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }

        public static bool IsNullable(this Type type)
        {
            // Classes and Nullable<T> count as nullable; an interface is not a class, so an
            // interface type returns false.
            return type.IsClass || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static bool Implements(this Type type, Type baseType)
        {
            return type.GetImplementingType(baseType) != null;
        }

        public static Type GetImplementingType(this Type type, Type baseType)
        {
            if (!type.IsGenericTypeDefinition)
            {
                if (baseType.IsGenericTypeDefinition)
                {
                    return type
                        .GetAllTypes()
                        .Where(t => t.IsGenericType)
                        .FirstOrDefault(t => t.GetGenericTypeDefinition() == baseType);
                }
                else
                {
                    // Here assignability decides and the base itself is returned, so string
                    // against IComparable returns IComparable.
                    return (baseType.IsAssignableFrom(type)) ? baseType : null;
                }
            }
            else
            {
                if (!baseType.IsGenericTypeDefinition)
                {
                    // An open generic type only matches another open definition; a concrete base
                    // gives null. List<> against IEnumerable<> matches through its interface
                    // IEnumerable<T>.
                    return null;
                }

                return type
                    .GetAllTypes()
                    .Where(t => t.IsGenericType)
                    .FirstOrDefault(t => t.GetGenericTypeDefinition() == baseType);
            }
        }

        private static IEnumerable<Type> GetAllTypes(this Type type)
        {
            // The class chain comes first, from the type itself up to object, then all interfaces,
            // so a class match wins over an interface match.
            for (var t = type; t != null; t = t.BaseType)
            {
                yield return t;
            }

            foreach (var inter in type.GetInterfaces())
            {
                yield return inter;
            }
        }
    }
}
