/*
 * Per-property rules within an adapter configuration: rename the property, convert it to another
 * type, or deprecate it with or without a replacement value.
 */
using System;

namespace JalneRel
{
    public interface IDataPropertyConfiguration<TType>
    {
        IRenamedDataPropertyConfiguration<TType> RenameTo(string newPropertyName);
        /// <summary>
        /// convertBack defaults to null, so a conversion may be supplied in one direction only.
        /// </summary>
        IConvertedDataPropertyConfiguration<TNewType> ConvertToNewType<TNewType>(Func<TType, TNewType> convertTo, Func<TNewType, TType> convertBack = null);
        void Deprecate();
        void DeprecateWithDefaultValue(TType defaultValue);
        /// <summary>
        /// These overloads take one to three source property references and a constructor that
        /// combines their values into the deprecated property's value.
        /// </summary>
        void DeprecateWithConstructedValue<TProp1>(SchemaPropertyReference<TProp1> property1, Func<TProp1, TType> constructor);
        void DeprecateWithConstructedValue<TProp1, TProp2>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, Func<TProp1, TProp2, TType> constructor);
        void DeprecateWithConstructedValue<TProp1, TProp2, TProp3>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, SchemaPropertyReference<TProp3> property3, Func<TProp1, TProp2, TProp3, TType> constructor);
    }
}
