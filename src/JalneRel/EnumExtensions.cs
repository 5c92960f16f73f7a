/*
 * Reads the TypeOfAttribute placed on an enum member, found by reflecting on the field named by
 * the value's ToString, and returns the Type it carries.
 */
using System;
using System.Linq;
using System.Reflection;

namespace JalneRel
{
    public static class EnumExtensions
    {
        public static TypeOfAttribute GetTypeOfAttribute<TEnum>( this TEnum enumValue )
            where TEnum : struct, IComparable, IFormattable, IConvertible
        {
            // A value with no named member, such as an undefined number or a flags combination,
            // makes First throw; a member without the attribute gives null.
            return typeof( TEnum ).GetMember( enumValue.ToString() ).First().GetCustomAttributes( typeof( TypeOfAttribute ), false ).OfType<TypeOfAttribute>().FirstOrDefault();
        }

        public static Type GetTypeOf<TEnum>( this TEnum enumValue )
            where TEnum : struct, IComparable, IFormattable, IConvertible
        {
            var typeAttribute = enumValue.GetTypeOfAttribute();
            // Null means the member lacks the attribute, so the caller gets an error naming the
            // enum type and value rather than a null Type.
            if ( typeAttribute == null )
            {
                throw new InvalidOperationException( string.Format( "No {0} for {1} {2}", typeof( TypeOfAttribute ).Name, typeof( TEnum ).Name, enumValue.ToString() ) );
            }

            return typeAttribute.TypeOf;
        }
    }
}
