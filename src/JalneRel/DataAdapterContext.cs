using System.Collections.Generic;

namespace JalneRel {
	/// <summary>
	/// The data adapter context identifies the object that provides temporary storage of new
	/// properties during a data adapter process.
	/// </summary>
	public class DataAdapterContext {
		private IDataPackage _sourcePackage;
		private ProcessDirection _processDirection;
		/// <summary>
		/// Kept as a list beside the dictionary so the new properties stay in the order they were
		/// set.
		/// </summary>
		private List<SchemaPropertyInfo> _newProperties = new List<SchemaPropertyInfo>();
		private Dictionary<SchemaPropertyInfo, object> _newValues = new Dictionary<SchemaPropertyInfo, object>();

		/// <summary>
		/// Construct a data adapter context.
		/// </summary>
		/// <param name="dataPackage"></param>
		/// <param name="processDirection"></param>
		public DataAdapterContext(IDataPackage dataPackage, ProcessDirection processDirection) {
			_sourcePackage = dataPackage;
			_processDirection = processDirection;
		}

		/// <summary>
		/// Get the list of properties in the current context.
		/// </summary>
		public IEnumerable<SchemaPropertyInfo> NewProperties {
			get { return _newProperties; }
		}

		/// <summary>
		/// Get the list of values in the current context.
		/// </summary>
		public IEnumerable<KeyValuePair<SchemaPropertyInfo, object>> NewValues {
			get { return _newValues; }
		}

		/// <summary>
		/// Get a value from the current context or from the source (if the process is going forwards).
		/// </summary>
		/// <typeparam name="TType"></typeparam>
		/// <param name="propertyReference"></param>
		/// <returns></returns>
		public TType GetValue<TType>(SchemaPropertyReference<TType> propertyReference) {
			return GetValue<TType>(propertyReference.ToSchemaPropertyInfo(), propertyReference.ReferenceType);
		}

		/// <summary>
		/// Get a value from the current context or from the source (if the process is going forwards).
		/// </summary>
		/// <typeparam name="TType"></typeparam>
		/// <param name="property"></param>
		/// <param name="referenceType"></param>
		/// <returns></returns>
		public TType GetValue<TType>(SchemaPropertyInfo property, DataAdapterValueType referenceType) {
			// Is the reference a source value and it is going forward, or a target value and it is going backwards?
			if ((referenceType == DataAdapterValueType.Source && _processDirection == ProcessDirection.SourceToTarget) ||
				 (referenceType == DataAdapterValueType.Target && _processDirection == ProcessDirection.TargetToSource)) {
				// A value on the side being read from comes straight from the package; values on
				// the side being written must already have been set by another adapter, so the
				// order adapters run in matters.
				return _sourcePackage.Get<TType>(property);
			}

			// Otherwise get value out of the list.
			object value;
			if (_newValues.TryGetValue(property, out value)) {
				if (value is TType || value == null && default(TType) == null) {
					return (TType)value;
				}
				// A value stored under the right property but with another type is an error, not a
				// default.
				throw new DataSchemaException("Stored data type mismatch.");
			}
			throw new DataSchemaException("Property not found.");

		}

		/// <summary>
		/// Set a value to the data context.
		/// </summary>
		/// <param name="originalProperty">The source property to which the new property
		/// will be applied.  All of the non-immutable tags from this property will be applied
		/// to any newly generated property with the same name as this one.
		/// 
		/// This argument may be null if there is no original property (in which case the
		/// property originates from this adapter).
		/// </param>
		/// <param name="newProperty">The property representing the new value.</param>
		/// <param name="value"></param>
		public void SetValue<TType>(SchemaPropertyInfo originalProperty, SchemaPropertyInfo newProperty, TType value) {
			// Each output property may be written once per process; a second adapter targeting the
			// same property throws here.
			if (_newValues.ContainsKey(newProperty)) {
				throw new DataSchemaException("Property already set.");
			}

			if (originalProperty != null) {
				// Tags are copied only when the schema's entry for that key equals the given
				// property, so a key whose type has changed gets no tags.
				SchemaPropertyInfo propertyInSchema = _sourcePackage.Schema[originalProperty.Key];
				if (propertyInSchema == originalProperty) {
					newProperty = newProperty.WithTags(propertyInSchema.Tags);
				}
			}

			_newProperties.Add(newProperty);
			_newValues.Add(newProperty, value);
		}

		/// <summary>
		/// Copy a value from the source package to the context.
		/// </summary>
		/// <param name="property"></param>
		public void CopyValue(SchemaPropertyInfo property) {
			if (_newValues.ContainsKey(property)) {
				throw new DataSchemaException("Propery already set.");
			}

			object value;
			// The value is read as object, so any stored value passes the type test; only a
			// missing key fails.
			if (!_sourcePackage.TryGet<object>(property, out value)) {
				throw new DataSchemaException("Property not found.");
			}

			_newProperties.Add(property);
			_newValues.Add(property, value);
		}
	}
}
