/*
 * Turns a model object into a data package by reading its properties through reflection, guided by
 * a schema from the adapter for the model's runtime type. The adapter first reshapes the base
 * schema, and the kept properties are then converted one by one through the shared DataMap. The
 * finished package is handed back to the adapter to process for Version1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModestTree;

namespace JalneRel
{
	public class ModelToDataPackageConverter : IConverter
	{
		private IModelIdentifierMap _modelIdMap;
		private IModelAdapterFactory _modelAdapterFactory;
		private IDataMap _dataMap;

		public ModelToDataPackageConverter(IModelIdentifierMap modelIdMap, IModelAdapterFactory modelAdapterFactory, IDataMap dataMap)
		{
			_modelIdMap = modelIdMap;
			_modelAdapterFactory = modelAdapterFactory;
			_dataMap = dataMap;
		}

		public ConverterTypePair TypePair
		{
			get
			{
				return new ConverterTypePair(typeof(IModel), typeof(IDataPackage));
			}
		}

		public object Convert(object input, Type fromType, Type toType)
		{
			var model = input as IModel;
			Type modelType = model.GetType();
			var modelAdapter = _modelAdapterFactory.GetModelAdapter(modelType);

			var schema = modelAdapter.ProcessSchema(DataSchema.BaseSchema, DataSchemaVersion.Model);

			// Pairs each non-ignored schema entry with the model property of the same name, found
			// by reflection on the runtime type.
			KeyValuePair<SchemaPropertyInfo, PropertyInfo> [] properties = schema
				.Where (p => (p.Tags & SchemaPropertyTags.Ignore) == 0)
				.Select (p => new KeyValuePair<SchemaPropertyInfo, PropertyInfo>(p, modelType.GetProperty(p.Key) )).ToArray();

			var resultSchema = new DataSchema (DataSchemaVersion.Model, 
				properties.Select (kvp => kvp.Key));

			// Non-ignored entries carry converted property values. Ignored entries are appended
			// with a default for their schema type, although they are left out of resultSchema.
			var dataPackage = new DataPackage (resultSchema,
				properties.Select (kvp => new KeyValuePair<SchemaPropertyInfo, object> (kvp.Key, GetPropertyValue (kvp.Value, kvp.Key.Type, model)))
					.Concat(schema
						.Where (p => (p.Tags & SchemaPropertyTags.Ignore) == SchemaPropertyTags.Ignore)
						.Select (p => new KeyValuePair<SchemaPropertyInfo, object> (p, p.Type.GetDefaultValue())))
			);

			return modelAdapter.ProcessData(dataPackage, DataSchemaVersion.Version1);
		}

		private object GetPropertyValue (PropertyInfo propertyInfo, Type targetType, IModel model)
		{
			var propertyValue = propertyInfo.GetValue (model, null);

			// Converts through the shared DataMap from the property's declared type to the schema
			// type, so a model-typed property can come back through this converter.
			return _dataMap.Convert (propertyValue, propertyInfo.PropertyType, targetType);
		}
	}
}
