using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel {
	/// <summary>
	/// This class acts as a format-independent holder of properties.  It also manages
	/// the way properties are fetched and updated for that model.  The schema
	/// for the model is also represented by this object.
	/// </summary>
	public class DataPackage : IDataPackage {
		private Dictionary<SchemaPropertyInfo, object> _values;

		/// <summary>
		/// Create a model shell with the given schema and values.
		/// </summary>
		/// <param name="schema"></param>
		/// <param name="values"></param>
		public DataPackage(IDataSchema schema, IEnumerable<KeyValuePair<SchemaPropertyInfo, object>> values) {
			Schema = schema;
			_values = new Dictionary<SchemaPropertyInfo, object>();
			foreach (var value in values) {
				_values.Add(value.Key, value.Value);
			}
		}

		/// <summary>
		/// Static and created once with no values, so it is shared by every caller.
		/// </summary>
		private static IDataPackage _basePackage = new DataPackage(DataSchema.BaseSchema, Enumerable.Empty<KeyValuePair<SchemaPropertyInfo, object>>());

		/// <summary>
		/// Get the base package.  The base package is evaluated using the base schema, and does not
		/// contain any values.  All transforms on a package will run relative to this package as a minimum.
		/// </summary>
		public static IDataPackage BasePackage { get { return _basePackage; } }

		/// <summary>
		/// The schema of this model.
		/// </summary>
		public IDataSchema Schema {
			get;
			private set;
		}

		/// <summary>
		/// Get a property directly.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public TType Get<TType>(SchemaPropertyInfo key) {
			object result;
			// A missing key and a value of the wrong type throw different messages, so callers can
			// tell them apart.
			if (!_values.TryGetValue(key, out result)) {
				throw new DataSchemaException("Property not found.");
			}
			if (result is TType || result == null && default(TType) == null) {
				return (TType)result;
			}
			throw new DataSchemaException("Stored data type mismatch.");
		}

		/// <summary>
		/// Unlike Get, this never throws: a missing key and a wrong type both give false and the
		/// type's default value.
		/// </summary>
		public bool TryGet<TType>(SchemaPropertyInfo key, out TType value) {
			object result;
			if (_values.TryGetValue(key, out result) && (result is TType || result == null && default(TType) == null)) {
				value = (TType)result;
				return true;
			}
			value = default(TType);
			return false;
		}
	}
}
