namespace JalneRel {
	/// <summary>
	/// Extensions for the data adapter configurator to provide
	/// special functionality.
	/// </summary>
	public static class DataAdapterConfiguratorExtensions {
		/// <summary>
		/// Makes it easier to set the model identifier in a model configuration.
		/// </summary>
		/// <param name="config"></param>
		/// <param name="modelIdentifier"></param>
		public static void SetModelIdentifier(this IDataAdapterConfigurator config, string modelIdentifier) {
			// The model identifier is stored as a new string property whose value is always the
			// given identifier when moving forward.
			config.NewProperty<string>(SchemaPropertyInfo.ModelSchemaProperty.Key).WithDefaultValue(modelIdentifier);
		}

		/// <summary>
		/// Deprecate the model identifier, but still use the default value for subsequent updates.
		/// </summary>
		/// <param name="config"></param>
		/// <param name="modelIdentifier"></param>
		public static void DeprecateModelIdentifier(this IDataAdapterConfigurator config, string modelIdentifier) {
			// The old model identifier is dropped from the target, but going backwards it is
			// rebuilt from this fixed value.
			config.Property<string>(SchemaPropertyInfo.ModelSchemaProperty.Key).DeprecateWithDefaultValue(modelIdentifier);
		}

		/// <summary>
		/// Ignore a property.
		/// </summary>
		/// <typeparam name="TType"></typeparam>
		/// <param name="config"></param>
		/// <param name="propertyName"></param>
		public static void IgnoreProperty<TType>(this IDataAdapterConfigurator config, string propertyName) {
			// Create a dummy property with the default value and ignore tag.
			config.NewProperty<TType>(propertyName).WithDefaultValue(default(TType)).WithTags(SchemaPropertyTags.Ignore);
		}
	}
}
