/*
 * Helpers over IDataMap that register converters and copiers, including name-matched member
 * converters and copiers, and move single member values between objects by reflection.
 * TransferValue is the per-member step: it reads the source member, tries to convert it and assign
 * it to the target member, and, if the target cannot be written, copies into the object the target
 * member already holds. GetCommonProperties and GetPropertyDictionary produce the name-matched
 * member pairs that feed it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JalneRel {
	public static class DataMapExtensions {
		//convert an input to a
		public static TTo Convert<TFrom, TTo>(this IDataMap dataMap, TFrom input) {
			// The result is cast to TTo, so a map that returns a value of another type throws
			// InvalidCastException here.
			return (TTo)dataMap.Convert(input, typeof(TFrom), typeof(TTo));
		}

		//add a convertion with optional back converter
		public static void AddConverter<TFrom, TTo>(this IDataMap dataMap, Func<TFrom, TTo> from,
		                                            Func<TTo, TFrom> to = null) {
			dataMap.AddConverter(new FuncConverter<TFrom, TTo>(from));
			// Without a back converter, only the TFrom to TTo direction is registered.
			if (to != null) {
				dataMap.AddConverter(new FuncConverter<TTo, TFrom>(to));
			}
		}

		//add a copier
		public static void AddCopier<TFrom, TTo>(this IDataMap dataMap, Action<TFrom, TTo> copyAction) {
			dataMap.AddCopier(new ActionCopier<TFrom, TTo>(copyAction));
		}

		//add implicit converters to map properties of two seperate but similar (by naming) types
		public static void AddMemberConverter<TFrom, TTo>(this IDataMap dataMap, bool biDirectional = true) {
			dataMap.AddConverter(new MemberConverter(typeof(TFrom), typeof(TTo), dataMap));
			// biDirectional adds a second converter with the types swapped, so TTo back to TFrom
			// also works.
			if (biDirectional) {
				dataMap.AddConverter(new MemberConverter(typeof(TTo), typeof(TFrom), dataMap));
			}
		}

		public static void AddMemberCopier<TFrom, TTo>(this IDataMap dataMap, bool biDirectional = true) {
			dataMap.AddCopier(new MemberCopier(typeof(TFrom), typeof(TTo), dataMap));
			if (biDirectional) {
				dataMap.AddCopier(new MemberCopier(typeof(TTo), typeof(TFrom), dataMap));
			}
		}

		public static void TransferValue(this IDataMap dataMap, MemberInfoPair pair, object input, object output) {
			// Setting is tried first; copying is the fallback for targets with no public setter
			// and for readonly fields, and it fills the object those targets already hold.
			if (SetMemberValue(dataMap, pair.To, output, GetMemberValue(pair.From, input), GetMemberType(pair.From))) {
				return;
			}
			// CopyMemberValue returns true for every field or property, so the exception below is
			// reached only for other member kinds.
			if (CopyMemberValue(dataMap, pair.To, output, GetMemberValue(pair.From, input), GetMemberType(pair.From))) {
				return;
			}

			throw new InvalidOperationException(string.Format("Could not transfer {0} {1} to {2} {3}", pair.From.MemberType,
			                                                  pair.From.Name, pair.To.MemberType, pair.To.Name));
		}

		//use the specified map converter to transfer the fromValue to the supplied properties
		public static bool SetMemberValue(this IDataMap dataMap, MemberInfo memberInfo, object output, object fromValue,
		                                  Type fromValueType) {
			if (output == null) {
				throw new ArgumentNullException("output");
			}

			// The runtime type wins over the declared one: a member declared as object that holds
			// 5 is converted as int, while a null value keeps the declared type.
			fromValueType = fromValue != null ? fromValue.GetType() : fromValueType;

			switch (memberInfo.MemberType) {
				case MemberTypes.Property: {
					var targetProperty = (PropertyInfo)memberInfo;

					// GetSetMethod(true) also finds non-public setters, so a property with a
					// private setter is refused here and left to the copy path; a get-only
					// property fails CanWrite.
					if (targetProperty.CanWrite && targetProperty.GetSetMethod(true).IsPublic) //no private setters
					{
						targetProperty.SetValue(output, dataMap.Convert(fromValue, fromValueType, targetProperty.PropertyType), null);
						return true;
					}
				}
					break;

				case MemberTypes.Field: {
					var targetField = (FieldInfo)memberInfo;

					// Readonly fields are refused, so the copy path fills the object they hold
					// instead.
					if (!targetField.IsInitOnly) //no readonly
					{
						targetField.SetValue(output, dataMap.Convert(fromValue, fromValueType, targetField.FieldType));
						return true;
					}
				}
					break;
			}
			return false;
		} 

		//use the specified map copier to transfer the fromValue to the supplied properties
		public static bool CopyMemberValue(this IDataMap dataMap, MemberInfo memberInfo, object output, object fromValue,
		                                   Type fromValueType) {
			if (output == null) {
				throw new ArgumentNullException("output");
			}

			fromValueType = fromValue != null ? fromValue.GetType() : fromValueType;

			switch (memberInfo.MemberType) {
				case MemberTypes.Property: {
					var targetProperty = (PropertyInfo)memberInfo;

					// Copies into the object the target property currently holds rather than
					// replacing it; the property itself is never reassigned.
					dataMap.CopyInto(fromValue, fromValueType, targetProperty.GetValue(output, null));
					return true;
				}
				case MemberTypes.Field: {
					var targetField = (FieldInfo)memberInfo;

					dataMap.CopyInto(fromValue, fromValueType, targetField.GetValue(output));
					return true;
				}
			}
			return false;
		} 

		//read the value from the specified member and return it
		public static object GetMemberValue(this MemberInfo memberInfo, object input) {
			// A null source object yields a null value, which SetMemberValue then converts using
			// the source member's declared type.
			if (input == null) {
				return null;
			}

			switch (memberInfo.MemberType) {
				case MemberTypes.Property:
					return ((PropertyInfo)memberInfo).GetValue(input, null);
				case MemberTypes.Field:
					return ((FieldInfo)memberInfo).GetValue(input);
			}

			throw new Exception(string.Format("Unhandled MemberType {0} for {1}", memberInfo.MemberType, memberInfo.Name));
		}

		//get the type from the specified member
		public static Type GetMemberType(this MemberInfo memberInfo) {
			switch (memberInfo.MemberType) {
				case MemberTypes.Property:
					return ((PropertyInfo)memberInfo).PropertyType;
				case MemberTypes.Field:
					return ((FieldInfo)memberInfo).FieldType;
			}

			throw new Exception(string.Format("Unhandled MemberType {0} for {1}", memberInfo.MemberType, memberInfo.Name));
		}

		//get the members of the specified types that share a name
		public static IEnumerable<MemberInfoPair> GetCommonProperties(this Type fromType, Type toType) {
			IDictionary<string, MemberInfo> fromProperties = GetPropertyDictionary(fromType);
			IDictionary<string, MemberInfo> toProperties = GetPropertyDictionary(toType);

			// Members are matched by name only; their types may differ and are reconciled by the
			// map's converters when values move.
			var commonProperties = fromProperties.Keys.Intersect(toProperties.Keys);
			return commonProperties.Select(propName => new MemberInfoPair(fromProperties[propName], toProperties[propName])).ToList();
		}

		//get a dictionary of public fields and properties by name for the specified type
		public static IDictionary<string, MemberInfo> GetPropertyDictionary(this Type type) {
			// Keeps public instance fields and properties, inherited ones included, and drops
			// methods, events and nested types; ToDictionary throws if two kept members share a
			// name.
			return type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)
				.Where(memberInfo => (memberInfo.MemberType & (MemberTypes.Field | MemberTypes.Property)) != 0).ToDictionary(
				                                                                                                            memberInfo =>
				                                                                                                            memberInfo.Name);
		}
	}
}
