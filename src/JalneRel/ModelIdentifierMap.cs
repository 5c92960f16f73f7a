/*
 * Maps model types to string identifiers and back, per schema version. Model types are found from
 * the injected configurations at construction. The identifiers for a version are worked out
 * lazily, on the first lookup for that version, by running the empty base package through each
 * model's adapter and reading the model schema property. Both directions are filled together, so
 * either lookup caches the version for the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel
{
    public class ModelIdentifierMap : IModelIdentifierMap
    {
        #region PUBLIC INTERFACE

        public ModelIdentifierMap(List<IDataAdapterConfiguration> configurations, IModelAdapterFactory modelAdapterFactory)
        {
            // Configurations that do not implement the generic model configuration interface give
            // null, which OfType<Type> drops. Distinct keeps one entry per model type.
            var modelTypes = configurations.Select(c => c.GetType().GetImplementingType(typeof(IModelDataAdapterConfiguration<>)))
                                           .OfType<Type>().Select(t => t.GetGenericArguments()[0]).Distinct();

            // ToArray resolves every adapter once here instead of on each enumeration.
            _modelDataAdapters = modelTypes.Select(t => new KeyValuePair<Type, IDataAdapter>(t, modelAdapterFactory.GetModelAdapter(t)))
                                           .ToArray();
        }

        public string GetIdentifierFromModelType(Type modelType, DataSchemaVersion schemaVersion)
        {
            if(!_cachedVersions.Contains(schemaVersion))
                CacheSchemaVersion(schemaVersion);

            string identifier;
            // Returns null when the model produced no identifier at that version.
            return _modelTypeToIDMap.TryGetValue(new KeyValuePair<Type, DataSchemaVersion>(modelType, schemaVersion), out identifier) ? identifier : null;
        }

        public Type GetModelTypeFromIdentifier(string identifier, DataSchemaVersion schemaVersion)
        {
            if(!_cachedVersions.Contains(schemaVersion))
                CacheSchemaVersion(schemaVersion);

            Type modelType;
            return _idToModelTypeMap.TryGetValue(new KeyValuePair<string, DataSchemaVersion>(identifier, schemaVersion), out modelType) ? modelType : null;
        }

        #endregion

        #region PRIVATE METHODS

        private void CacheSchemaVersion(DataSchemaVersion schemaVersion)
        {
            foreach(var kvp in _modelDataAdapters)
            {
                var package = kvp.Value.ProcessData(DataPackage.BasePackage, schemaVersion);
                var identifier = package.Get<string>(SchemaPropertyInfo.ModelSchemaProperty);
                if(identifier != null)
                {
                    // If two models produce the same identifier at one version, Add throws and the
                    // version is not marked cached.
                    _idToModelTypeMap.Add(new KeyValuePair<string, DataSchemaVersion>(identifier, schemaVersion), kvp.Key);
                    _modelTypeToIDMap.Add(new KeyValuePair<Type, DataSchemaVersion>(kvp.Key, schemaVersion), identifier);
                }
            }
            _cachedVersions.Add(schemaVersion);
        }

        #endregion

        #region PRIVATE MEMBERS

        private IEnumerable<KeyValuePair<Type, IDataAdapter>> _modelDataAdapters;
        private IDictionary<KeyValuePair<string, DataSchemaVersion>, Type> _idToModelTypeMap = new Dictionary<KeyValuePair<string, DataSchemaVersion>, Type>();
        private IDictionary<KeyValuePair<Type, DataSchemaVersion>, string> _modelTypeToIDMap = new Dictionary<KeyValuePair<Type, DataSchemaVersion>, string>();
        private HashSet<DataSchemaVersion> _cachedVersions = new HashSet<DataSchemaVersion>();
        #endregion
    }
}
