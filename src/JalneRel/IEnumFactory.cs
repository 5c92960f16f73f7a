/*
 * Returns a TInterface for a TEnum value; the constraints admit enums but also types such as int.
 */
using System;

namespace JalneRel
{
   public interface IEnumFactory<TEnum, TInterface>
       where TEnum : struct, IComparable, IFormattable, IConvertible
   {
      TInterface Get(TEnum enumValue);
   }
}
