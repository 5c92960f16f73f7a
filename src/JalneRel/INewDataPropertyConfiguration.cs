/*
 * Fluent builders that describe a new or a renamed property in a data schema. A new property takes
 * tags and a value in either order. WithTags returns a builder that still asks for a value, and
 * each value method returns a builder that still accepts tags. Both end in void, so a chain sets
 * tags at most once and a value at most once.
 */
using System;

namespace JalneRel
{
   public interface INewDataPropertyConfiguration<TType>
   {
      INewDataPropertyWithTagConfiguration<TType> WithTags(SchemaPropertyTags tags);
      /// <summary>
      /// Leaving out the argument uses default(TType), for example 0 for int or null for a
      /// reference type.
      /// </summary>
      INewDataPropertyWithValueConfiguration<TType> WithDefaultValue(TType defaultValue = default(TType));

      /// <summary>
      /// Overloads build the value from one to three other schema properties, named by
      /// SchemaPropertyReference arguments and combined by the constructor delegate.
      /// </summary>
      INewDataPropertyWithValueConfiguration<TType> WithConstructedValue<TProp1>(
          SchemaPropertyReference<TProp1> property1,
          Func<TProp1, TType> constructor);
      INewDataPropertyWithValueConfiguration<TType> WithConstructedValue<TProp1, TProp2>(
          SchemaPropertyReference<TProp1> property1,
          SchemaPropertyReference<TProp2> property2,
          Func<TProp1, TProp2, TType> constructor);
      INewDataPropertyWithValueConfiguration<TType> WithConstructedValue<TProp1, TProp2, TProp3>(
          SchemaPropertyReference<TProp1> property1,
          SchemaPropertyReference<TProp2> property2,
          SchemaPropertyReference<TProp3> property3,
          Func<TProp1, TProp2, TProp3, TType> constructor);
   }
   public interface INewDataPropertyWithTagConfiguration<TType>
   {
      void WithDefaultValue(TType defaultValue = default(TType));

      void WithConstructedValue<TProp1>(
          SchemaPropertyReference<TProp1> property1,
          Func<TProp1, TType> constructor);
      void WithConstructedValue<TProp1, TProp2>(
          SchemaPropertyReference<TProp1> property1,
          SchemaPropertyReference<TProp2> property2,
          Func<TProp1, TProp2, TType> constructor);
      void WithConstructedValue<TProp1, TProp2, TProp3>(
          SchemaPropertyReference<TProp1> property1,
          SchemaPropertyReference<TProp2> property2,
          SchemaPropertyReference<TProp3> property3,
          Func<TProp1, TProp2, TProp3, TType> constructor);
   }

   public interface INewDataPropertyWithValueConfiguration<TType>
   {
      void WithTags(SchemaPropertyTags tags);
   }

   public interface IRenamedDataPropertyConfiguration<TType>
   {
      /// <summary>
      /// convertBack defaults to null, so only the forward conversion must be supplied.
      /// </summary>
      void ConvertToNewType<TNewType>(Func<TType, TNewType> convertTo, Func<TNewType, TType> convertBack = null);
   }
}
