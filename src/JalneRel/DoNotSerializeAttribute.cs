/*
 * Carries no data; it marks a class or property, at most once each.
 */
using System;

namespace JalneRel
{
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false )]
    public class DoNotSerializeAttribute : Attribute
    {
    }
}
