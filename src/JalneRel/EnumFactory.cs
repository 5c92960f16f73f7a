/*
 * Maps each enum value to the injected implementor whose runtime type matches the key that
 * EnumExtensions.GetTypeOf gives that value, and hands that implementor out by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel {
  public class EnumFactory<TEnum, TInterface> : IEnumFactory<TEnum, TInterface> where TEnum : struct, IComparable, IFormattable, IConvertible {
    public EnumFactory(List<TInterface> implementors) {
      IEnumerable<TEnum> values = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
      // Values with no matching implementor are left out and make Get throw; two implementors
      // matching one value make ToDictionary throw.
      _implementors = values
        .Join(implementors, EnumExtensions.GetTypeOf<TEnum>, implementor => implementor.GetType(), (v, i) => new {EnumValue = v, Implementor = i})
        .ToDictionary(pair => pair.EnumValue, pair => pair.Implementor);
    }

    public TInterface Get(TEnum enumValue) {
      if (!_implementors.TryGetValue(enumValue, out var implementor)) {
        throw new System.InvalidOperationException($"Invalid implementor: {enumValue}");
      }
      
      return implementor;
    }

    private readonly IDictionary<TEnum, TInterface> _implementors;
  }  
}
