/*
 * Produces a model's schema at a given version by running the shared empty base schema through
 * that model's cached adapter.
 */
using System;

namespace JalneRel
{
    public class ModelDataSchemaProvider : IModelDataSchemaProvider
    {
        #region PUBLIC INTERFACE

        public ModelDataSchemaProvider(IModelAdapterFactory modelAdapterFactory)
        {
            _modelAdapterFactory = modelAdapterFactory;
        }

        #endregion

        #region IMPLEMENTS

        public IDataSchema GetModelSchema(Type modelType, DataSchemaVersion schemaVersion)
        {
            var adapter = _modelAdapterFactory.GetModelAdapter( modelType );
            // Each call processes the schema afresh; only the adapter is cached, by the factory.
            return adapter.ProcessSchema(DataSchema.BaseSchema, schemaVersion);
        }

        #endregion

        #region PRIVATE MEMBERS

        private IModelAdapterFactory _modelAdapterFactory;

        #endregion
    }
}
