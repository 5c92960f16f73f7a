using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel {
	/// <summary>
	/// The data adapter configurator will be used to configure data adapters by using the
	/// fluent interface.
	/// </summary>
	public class DataAdapterConfigurator : IDataAdapterConfigurator {
		/// <summary>
		/// Keyed by property name so that every later request for the same source name returns the
		/// one reference, which lets a second request with another type be caught.
		/// </summary>
		private Dictionary<string, ISchemaPropertyReference> _sourceReferences = new Dictionary<string, ISchemaPropertyReference>();
		private Dictionary<string, ISchemaPropertyReference> _targetReferences = new Dictionary<string, ISchemaPropertyReference>();
		private List<DataPropertyConfiguration> _configurations = new List<DataPropertyConfiguration>();

		SchemaPropertyReference<TType> IDataAdapterConfigurator.GetSourceProperty<TType>(string propertyName) {
			// See if we have already created a reference under that name.
			ISchemaPropertyReference reference;
			// A name already requested with one type and now requested with another falls through
			// to the type check below and throws.
			if (!_sourceReferences.TryGetValue(propertyName, out reference)) {
				// Create a reference and remmeber it.
				reference = new SchemaPropertyReference<TType>(propertyName, DataAdapterValueType.Source);
				_sourceReferences.Add(propertyName, reference);
			}

			// Make sure it's of the right type.
			if (reference is SchemaPropertyReference<TType>) {
				return reference as SchemaPropertyReference<TType>;
			}
			// The message names the type of the failing request, not the type the reference was
			// first created with.
			throw new DataSchemaException(string.Format("The source schema property \"{0}\" was previously referenced as a \"{1}\".", propertyName, typeof(TType).Name));
		}

		SchemaPropertyReference<TType> IDataAdapterConfigurator.GetTargetProperty<TType>(string propertyName) {
			// See if we have already created a reference under that name.
			ISchemaPropertyReference reference;
			if (!_targetReferences.TryGetValue(propertyName, out reference)) {
				// Create a reference and remmeber it.
				reference = new SchemaPropertyReference<TType>(propertyName, DataAdapterValueType.Target);
				_targetReferences.Add(propertyName, reference);
			}

			// Make sure it's of the right type.
			if (reference is SchemaPropertyReference<TType>) {
				return reference as SchemaPropertyReference<TType>;
			}
			throw new DataSchemaException(string.Format("The target schema property \"{0}\" was previously referenced as a \"{1}\".", propertyName, typeof(TType).Name));
		}

		INewDataPropertyConfiguration<TType> IDataAdapterConfigurator.NewProperty<TType>(string propertyName) {
			NewDataPropertyConfiguration<TType> config = new NewDataPropertyConfiguration<TType>(propertyName);
			_configurations.Add(config);
			return config;
		}

		/// <summary>
		/// Property processing for properties whose update source treats them normally.
		/// </summary>
		IDataPropertyConfiguration<TType> IDataAdapterConfigurator.Property<TType>(string propertyName) {
			DataPropertyConfiguration<TType> config = new DataPropertyConfiguration<TType>(propertyName);
			_configurations.Add(config);
			return config;
		}


		/// <summary>
		/// Get the adapters for all configured properties.
		/// </summary>
		public IDataPropertyAdapter[] GetAdapters() {
			// Each configuration resolves to the last link of its chain, so a property that was
			// only started with Property and never finished throws here.
			var adapters = _configurations.Select(c => c.GetAdapter()).OfType<IDataPropertyAdapter>().ToArray();

			// Make a list of source properties.
			Dictionary<string, SchemaPropertyInfo> sourceProperties = _sourceReferences.Values.Select(r => r.ToSchemaPropertyInfo()).ToDictionary(p => p.Key);
			// ToDictionary throws on duplicate keys, but the name-keyed dictionaries above already
			// make the keys unique.
			Dictionary<string, SchemaPropertyInfo> targetProperties = _targetReferences.Values.Select(r => r.ToSchemaPropertyInfo()).ToDictionary(p => p.Key);

			// Adapters add their own properties to the maps, so two adapters naming one property
			// with different types throw here, as does an adapter whose type disagrees with a
			// reference handed out earlier.
			foreach (var adapter in adapters) {
				SchemaPropertyInfo testProperty;
				SchemaPropertyInfo sourceProperty = adapter.SourceProperty;
				if (sourceProperty != null) {
					if (!sourceProperties.TryGetValue(sourceProperty.Key, out testProperty)) {
						sourceProperties.Add(sourceProperty.Key, sourceProperty);
					} else if (testProperty.Type != sourceProperty.Type) {
						throw new DataSchemaException(string.Format("The source schema property \"{0}\" was referenced both as a \"{1}\" and a \"{2}\".", sourceProperty.Key, sourceProperty.Type.Name, testProperty.Type.Name));
					}
				}

				SchemaPropertyInfo targetProperty = adapter.TargetProperty;
				if (targetProperty != null) {
					if (!targetProperties.TryGetValue(targetProperty.Key, out testProperty)) {
						targetProperties.Add(targetProperty.Key, targetProperty);
					} else if (testProperty.Type != targetProperty.Type) {
						throw new DataSchemaException(string.Format("The target schema property \"{0}\" was referenced both as a \"{1}\" and a \"{2}\".", targetProperty.Key, targetProperty.Type.Name, testProperty.Type.Name));
					}
				}
			}

			return adapters;
		}
	}
}
