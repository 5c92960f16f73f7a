using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel {
	/// <summary>
	/// The data property adapter performs the update and fetch steps for a single property.  It
	/// provides the methods for fetching and updating a property from the data package.
	/// </summary>
	public class DataPropertyAdapter<TSourceType, TTargetType> : IDataPropertyAdapter {
		private Func<DataAdapterContext, TTargetType> _convertToTarget;
		private Func<DataAdapterContext, TSourceType> _convertToSource;

		/// <summary>
		/// Constructor for the data property adapter, using conversions in both directions.
		/// </summary>
		/// <param name="convertToTarget">Produce the target value from the context.</param>
		/// <param name="convertToSource">Produce the source value from the context.</param>
		public DataPropertyAdapter(SchemaPropertyInfo sourceProperty, SchemaPropertyInfo targetProperty, Func<DataAdapterContext, TTargetType> convertToTarget, Func<DataAdapterContext, TSourceType> convertToSource) {
			SourceProperty = sourceProperty;
			TargetProperty = targetProperty;
			_convertToTarget = convertToTarget;
			_convertToSource = convertToSource;
		}

		public SchemaPropertyInfo SourceProperty {
			get;
			private set;
		}

		public SchemaPropertyInfo TargetProperty {
			get;
			private set;
		}

		/// <summary>
		/// Any direction other than SourceToTarget is handled as the backward conversion.
		/// </summary>
		public void Process(DataAdapterContext context, ProcessDirection direction) {
			switch (direction) {
				case ProcessDirection.SourceToTarget:
					// Don't do anything if this property doesn't exist in the new model.
					if (TargetProperty == null) {
						break;
					}

					// Apply the converted version as well.
					context.SetValue(SourceProperty, TargetProperty, _convertToTarget(context));
					break;

				default:
					// Don't do anything if the property does not exist in the old model.
					if (SourceProperty == null) {
						break;
					}

					// Convert the new value to the old type.
					context.SetValue(TargetProperty, SourceProperty, _convertToSource(context));
					break;
			}
		}

		public virtual IEnumerable<SchemaPropertyInfo> GetDependencies(ProcessDirection direction) {
			return Enumerable.Empty<SchemaPropertyInfo>();
		}
	}

	public class DeprecatedDataPropertyDataAdapter<TSourceType> : DataPropertyAdapter<TSourceType, object> {
		private IEnumerable<SchemaPropertyInfo> _dependencies;

		/// <summary>
		/// Constructor for the adapter of a property that no longer exists in the target.
		/// </summary>
		/// <param name="convertToSource">Produce the source value from the context.</param>
		/// <param name="dependencies">Properties the source value is constructed from.</param>
		public DeprecatedDataPropertyDataAdapter(SchemaPropertyInfo sourceProperty, Func<DataAdapterContext, TSourceType> convertToSource, IEnumerable<ISchemaPropertyReference> dependencies)
			: base(sourceProperty, null, null, convertToSource) {
			// Only source-side references are kept, since the backward conversion can read only
			// those from the package.
			_dependencies = dependencies.Where(r => r.ReferenceType == DataAdapterValueType.Source).Select(r => r.ToSchemaPropertyInfo()).ToArray();
		}

		public override IEnumerable<SchemaPropertyInfo> GetDependencies(ProcessDirection direction) {
			if (direction == ProcessDirection.TargetToSource) {
				return _dependencies;
			}
			return Enumerable.Empty<SchemaPropertyInfo>();
		}
	}

	public class NewDataPropertyDataAdapter<TTargetType> : DataPropertyAdapter<object, TTargetType> {
		private IEnumerable<SchemaPropertyInfo> _dependencies;

		/// <summary>
		/// Constructor for the adapter of a property that only exists in the target.
		/// </summary>
		/// <param name="convertToTarget">Produce the target value from the context.</param>
		/// <param name="dependencies">Properties the target value is constructed from.</param>
		public NewDataPropertyDataAdapter(SchemaPropertyInfo targetProperty, Func<DataAdapterContext, TTargetType> convertToTarget, IEnumerable<ISchemaPropertyReference> dependencies)
			: base(null, targetProperty, convertToTarget, null) {
			// Only target-side references are kept, since the forward conversion can read only
			// those from the package.
			_dependencies = dependencies.Where(r => r.ReferenceType == DataAdapterValueType.Target).Select(r => r.ToSchemaPropertyInfo()).ToArray();
		}

		public override IEnumerable<SchemaPropertyInfo> GetDependencies(ProcessDirection direction) {
			if (direction == ProcessDirection.SourceToTarget) {
				return _dependencies;
			}
			return Enumerable.Empty<SchemaPropertyInfo>();
		}
	}
}
