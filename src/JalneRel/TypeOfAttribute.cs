/*
 * Attaches a Type to a member; enum members are read through EnumExtensions.
 */
using System;

namespace JalneRel
{
    public class TypeOfAttribute : Attribute
    {
        public readonly Type TypeOf;

        public TypeOfAttribute( Type typeOf )
        {
            TypeOf = typeOf;
        }
    }
}
