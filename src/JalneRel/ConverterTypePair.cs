/*
 * Pairs a source Type with a target Type as a value key, so a pair and its swapped form are
 * distinct keys.
 */
using System;

namespace JalneRel
{
    public struct ConverterTypePair
    {
        public readonly Type FromType;
        public readonly Type ToType;

        public ConverterTypePair(Type fromType, Type toType)
        {
            this.FromType = fromType;
            this.ToType = toType;
        }

        public override bool Equals(object obj)
        {
            return obj is ConverterTypePair && this.Equals((ConverterTypePair)obj);
        }

        public bool Equals(ConverterTypePair other)
        {
            return (FromType == other.FromType) && (ToType == other.ToType);
        }

        public override int GetHashCode()
        {
            // The unequal weights make a pair and its swapped form, such as (int, string) and
            // (string, int), hash differently.
            return 47 * FromType.GetHashCode() + 71 * ToType.GetHashCode();
        }
    }
}
