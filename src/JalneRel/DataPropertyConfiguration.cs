/*
 * Turns a chain of fluent property configuration calls into one IDataPropertyAdapter that maps a
 * single property between a source and a target schema. Each fluent call creates a more specific
 * configuration object and links it as the child of the object it was called on. GetAdapter then
 * follows these links to the newest object, which alone builds the adapter. Each kind of
 * configuration builds its adapter from freshly created SchemaPropertyReference objects and
 * lambdas that read values through a DataAdapterContext, so no value is read until the adapter is
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel {
	/// <summary>
	/// The model property configuration provides a base class for configuring classes for 
	/// data properties.
	/// </summary>
	public abstract class DataPropertyConfiguration {
		/// <summary>
		/// Next link in the fluent chain; null means this object is the end of the chain and must
		/// build the adapter itself.
		/// </summary>
		private DataPropertyConfiguration _childConfiguration;

		/// <summary>
		/// Get the property to be defined, once all other properties have been configured.
		/// </summary>
		/// <returns></returns>
		public IDataPropertyAdapter GetAdapter() {
			// Find the latest continuing configuration.
			DataPropertyConfiguration child = this;
			// Walks the whole chain: for Property<int>("a").RenameTo("b").ConvertToNewType(...) it
			// steps from the plain configuration to the renamed one and then to the
			// renamed-converted one, and only that last object's CreateAdapter runs.
			while (child._childConfiguration != null) {
				child = child._childConfiguration;
			}

			// Request its property.
			return child.CreateAdapter();
		}

		/// <summary>
		/// Create the adapter for this property, should be implemented by all deriving classes.
		/// </summary>
		/// <returns></returns>
		protected abstract IDataPropertyAdapter CreateAdapter();

		/// <summary>
		/// Create a new property configuration to set up.  This should be set up as part of
		/// the interface.
		/// </summary>
		/// <param name="childConfiguration"></param>
		protected void SetChildConfiguration(DataPropertyConfiguration childConfiguration) {
			// Overwrites any earlier child, so calling two fluent methods on the same
			// configuration object keeps only the second; the first child, and any chain hanging
			// from it, is dropped.
			_childConfiguration = childConfiguration;
		}
	}

	/// <summary>
	/// This class inherits the normal data property configuration from the
	/// interface, but also provides the interface to create the property.
	/// </summary>
	public class DataPropertyConfiguration<TSourceType> : DataPropertyConfiguration, IDataPropertyConfiguration<TSourceType> {
		private string _sourceName;

		public DataPropertyConfiguration(string sourceName) {
			_sourceName = sourceName;
		}
		IConvertedDataPropertyConfiguration<TTargetType> IDataPropertyConfiguration<TSourceType>.ConvertToNewType<TTargetType>(Func<TSourceType, TTargetType> convertTo, Func<TTargetType, TSourceType> convertBack) {
			if (convertTo == null) {
				throw new ArgumentNullException("convertTo");
			}

			// The converted configuration keeps the source name for both sides, so the property
			// changes type but keeps its name unless RenameTo is chained on it.
			var child = new ConvertedDataPropertyConfiguration<TSourceType, TTargetType>(_sourceName, convertTo, convertBack);
			SetChildConfiguration(child);
			return child;
		}

		IRenamedDataPropertyConfiguration<TSourceType> IDataPropertyConfiguration<TSourceType>.RenameTo(string newPropertyName) {
			if (String.IsNullOrEmpty(newPropertyName)) {
				throw new ArgumentNullException("newPropertyName");
			}
			
			var child = new RenamedDataPropertyConfiguration<TSourceType>(_sourceName, newPropertyName);
			SetChildConfiguration(child);
			return child;
		}

		void IDataPropertyConfiguration<TSourceType>.Deprecate() {
			SetChildConfiguration(new DeprecatedPropertyConfiguration<TSourceType>(_sourceName, null));
		}

		void IDataPropertyConfiguration<TSourceType>.DeprecateWithDefaultValue(TSourceType defaultValue) {
			// The lambda ignores the context and returns the captured value, so the adapter reads
			// no properties and is given no dependencies.
			SetChildConfiguration(new DeprecatedPropertyConfiguration<TSourceType>(_sourceName, c => defaultValue));
		}

		void IDataPropertyConfiguration<TSourceType>.DeprecateWithConstructedValue<TProp1>(SchemaPropertyReference<TProp1> property1, Func<TProp1, TSourceType> constructor) {
			if (property1 == null) {
				throw new ArgumentNullException("property1");
			}
			if (constructor == null) {
				throw new ArgumentNullException("constructor");
			}

			// The reference is passed both to the lambda and as a dependency; the deprecated
			// adapter keeps only Source-typed references and reports them for TargetToSource
			// processing, when the context serves source values from its new values rather than
			// from the package.
			SetChildConfiguration(new DeprecatedPropertyConfiguration<TSourceType>(_sourceName, c => constructor(c.GetValue(property1)), property1));
		}

		void IDataPropertyConfiguration<TSourceType>.DeprecateWithConstructedValue<TProp1, TProp2>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, Func<TProp1, TProp2, TSourceType> constructor) {
			if (property1 == null) {
				throw new ArgumentNullException("property1");
			}
			if (property2 == null) {
				throw new ArgumentNullException("property2");
			}
			if (constructor == null) {
				throw new ArgumentNullException("constructor");
			}

			// Same pattern as the one-property overload; the references are read in argument order
			// and each must resolve in the context or GetValue throws.
			SetChildConfiguration(new DeprecatedPropertyConfiguration<TSourceType>(_sourceName, c => constructor(c.GetValue(property1), c.GetValue(property2)), property1, property2));
		}

		void IDataPropertyConfiguration<TSourceType>.DeprecateWithConstructedValue<TProp1, TProp2, TProp3>(SchemaPropertyReference<TProp1> property1, SchemaPropertyReference<TProp2> property2, SchemaPropertyReference<TProp3> property3, Func<TProp1, TProp2, TProp3, TSourceType> constructor) {
			if (property1 == null) {
				throw new ArgumentNullException("property1");
			}
			if (property2 == null) {
				throw new ArgumentNullException("property2");
			}
			if (property3 == null) {
				throw new ArgumentNullException("property3");
			}
			if (constructor == null) {
				throw new ArgumentNullException("constructor");
			}

			SetChildConfiguration(new DeprecatedPropertyConfiguration<TSourceType>(_sourceName, c => constructor(c.GetValue(property1), c.GetValue(property2), c.GetValue(property3)), property1, property2, property3));
		}

		/// <summary>
		/// Reached only when no fluent method was called after Property&lt;T&gt;, because
		/// GetAdapter would otherwise have moved to a child.
		/// </summary>
		protected override IDataPropertyAdapter CreateAdapter() {
			throw new DataSchemaException("Property \"" + _sourceName + "\" not fully defined.");
		}
	}

	public class RenamedDataPropertyConfiguration<TSourceType> : DataPropertyConfiguration, IRenamedDataPropertyConfiguration<TSourceType> {
		private string _sourceName;
		private string _targetName;

		public RenamedDataPropertyConfiguration(string sourceName, string targetName) {
			_sourceName = sourceName;
			_targetName = targetName;
		}

		void IRenamedDataPropertyConfiguration<TSourceType>.ConvertToNewType<TTargetType>(Func<TSourceType, TTargetType> convertTo, Func<TTargetType, TSourceType> convertBack) {
			if (convertTo == null) {
				throw new ArgumentNullException("convertTo");
			}
			// Chaining a conversion after a rename hands both names and both converters to one
			// combined configuration, which replaces this one as the chain's end.
			SetChildConfiguration(new RenamedConvertedDataPropertyConfiguration<TSourceType, TTargetType>(_sourceName, _targetName, convertTo, convertBack));
		}

		protected override IDataPropertyAdapter CreateAdapter() {
			SchemaPropertyReference<TSourceType> sourceReference = new SchemaPropertyReference<TSourceType>(_sourceName, DataAdapterValueType.Source);
			SchemaPropertyReference<TSourceType> targetReference = new SchemaPropertyReference<TSourceType>(_targetName, DataAdapterValueType.Target);

			// Source and target share TSourceType, so each direction just reads the value under
			// the other name: forwards from the source reference, backwards from the target
			// reference.
			return new DataPropertyAdapter<TSourceType, TSourceType>(
				sourceReference.ToSchemaPropertyInfo(),
				targetReference.ToSchemaPropertyInfo(),
				c => c.GetValue(sourceReference),
				c => c.GetValue(targetReference));
		}
	}

	public class ConvertedDataPropertyConfiguration<TSourceType, TTargetType> : DataPropertyConfiguration, IConvertedDataPropertyConfiguration<TTargetType> {
		private string _sourceName;
		private Func<TSourceType, TTargetType> _convertTo;
		private Func<TTargetType, TSourceType> _convertBack;

		public ConvertedDataPropertyConfiguration(string sourceName, Func<TSourceType, TTargetType> convertTo, Func<TTargetType, TSourceType> convertBack) {
			_sourceName = sourceName;
			_convertTo = convertTo;
			_convertBack = convertBack;
		}

		void IConvertedDataPropertyConfiguration<TTargetType>.RenameTo(string newPropertyName) {
			if (string.IsNullOrEmpty(newPropertyName)) {
				throw new ArgumentNullException("newPropertyName");
			}

			SetChildConfiguration(new RenamedConvertedDataPropertyConfiguration<TSourceType, TTargetType>(_sourceName, newPropertyName, _convertTo, _convertBack));
		}

		protected override IDataPropertyAdapter CreateAdapter() {
			SchemaPropertyReference<TSourceType> sourceReference = new SchemaPropertyReference<TSourceType>(_sourceName, DataAdapterValueType.Source);
			// The target reference uses the source name on purpose; only the type differs, so the
			// names checked by GetAdapters in the configurator are the same on both sides.
			SchemaPropertyReference<TTargetType> targetReference = new SchemaPropertyReference<TTargetType>(_sourceName, DataAdapterValueType.Target);

			return new DataPropertyAdapter<TSourceType, TTargetType>(
				sourceReference.ToSchemaPropertyInfo(),
				targetReference.ToSchemaPropertyInfo(),
				c => _convertTo(c.GetValue(sourceReference)),
				c => _convertBack(c.GetValue(targetReference)));
		}
	}

	public class RenamedConvertedDataPropertyConfiguration<TSourceType, TTargetType> : DataPropertyConfiguration {
		private string _sourceName;
		private string _targetName;
		private Func<TSourceType, TTargetType> _convertTo;
		private Func<TTargetType, TSourceType> _convertBack;

		public RenamedConvertedDataPropertyConfiguration(string sourceName, string targetName, Func<TSourceType, TTargetType> convertTo, Func<TTargetType, TSourceType> convertBack) {
			_sourceName = sourceName;
			_targetName = targetName;
			_convertTo = convertTo;
			_convertBack = convertBack;
		}

		protected override IDataPropertyAdapter CreateAdapter() {
			SchemaPropertyReference<TSourceType> sourceReference = new SchemaPropertyReference<TSourceType>(_sourceName, DataAdapterValueType.Source);
			// Unlike the plain converted configuration, the target reference here carries the new
			// name, so the property changes both name and type.
			SchemaPropertyReference<TTargetType> targetReference = new SchemaPropertyReference<TTargetType>(_targetName, DataAdapterValueType.Target);

			return new DataPropertyAdapter<TSourceType, TTargetType>(
				sourceReference.ToSchemaPropertyInfo(),
				targetReference.ToSchemaPropertyInfo(),
				c => _convertTo(c.GetValue(sourceReference)),
				c => _convertBack(c.GetValue(targetReference)));
		}
	}

	public class DeprecatedPropertyConfiguration<TSourceType> : DataPropertyConfiguration {
		private string _sourceName;
		private Func<DataAdapterContext, TSourceType> _constructor;
		private IEnumerable<ISchemaPropertyReference> _dependencies;

		/// <summary>
		/// Dependencies arrive as a params array, so a deprecation with no constructed value gets
		/// an empty array rather than null.
		/// </summary>
		public DeprecatedPropertyConfiguration(string sourceName, Func<DataAdapterContext, TSourceType> constructor, params ISchemaPropertyReference[] dependencies) {
			_sourceName = sourceName;
			_constructor = constructor;
			_dependencies = dependencies;
		}

		protected override IDataPropertyAdapter CreateAdapter() {
			// Only a source reference is built because a deprecated property has no target; the
			// adapter it creates is built with a null target and therefore does nothing when
			// processing source to target.
			SchemaPropertyReference<TSourceType> sourceReference = new SchemaPropertyReference<TSourceType>(_sourceName, DataAdapterValueType.Source);

			return new DeprecatedDataPropertyDataAdapter<TSourceType>(
				sourceReference.ToSchemaPropertyInfo(),
				_constructor,
				_dependencies);
		}
	}
}
