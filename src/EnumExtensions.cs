using System;
using System.Linq;
using System.Collections.Generic;

public static class EnumExtensions {
  public static TAttribute GetCustomAttribute<TAttribute>(this Enum enumeration) where TAttribute : Attribute {
    return enumeration.GetCustomAttributes<TAttribute>().FirstOrDefault();
  }

	/// <summary>
	/// Get all the Attributes in the enumeration specified
	/// </summary>
	public static IEnumerable<TAttribute> GetCustomAttributes<TAttribute>(this Enum enumeration) where TAttribute : Attribute {
		// If we have a null enum, we're just going to have to return an empty enumerable
		if (enumeration == null) {
			return Enumerable.Empty<TAttribute>();
		}

    // Looks up the field named by ToString. A combined flags value or an undefined value has no
    // such member, and so no attributes.
    return enumeration.GetType().GetMember(enumeration.ToString()).SelectMany(m => m.GetCustomAttributes(typeof(TAttribute), false)).Cast<TAttribute>().ToArray();
	}
}
