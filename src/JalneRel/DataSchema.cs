/*
 * Holds an immutable set of schema properties keyed by property key, tagged with a version.
 * BaseSchema is a shared empty schema at the base version that adapters take as their starting
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JalneRel
{
    public class DataSchema : IDataSchema
    {
        #region PUBLIC INTERFACE

        public static IDataSchema BaseSchema { get { return _baseSchema; } }
        public DataSchemaVersion Version { get; private set; }
        public int Count { get { return _properties.Count; } }

        public SchemaPropertyInfo this[string key]
        {
            get
            {
                SchemaPropertyInfo prop;
                // A missing key yields null rather than throwing.
                return _properties.TryGetValue(key, out prop) ? prop : null;
            }
        }

        public bool Equals(IDataSchema other)
        {
            // Two schemas are equal when the versions match, the counts match, and every key maps
            // to a property equal by == in the other schema. Equal counts let this one-way check
            // cover both sides.
            return Equals(Version, other.Version) && (Count == other.Count) && _properties.All(kvp => other[kvp.Key] == kvp.Value);
        }

        public DataSchema(DataSchemaVersion version, IEnumerable<SchemaPropertyInfo> properties)
        {
            Version = version;
            // ToDictionary throws ArgumentException when two properties share a key.
            _properties = properties.ToDictionary(p => p.Key);
        }

        public IEnumerator<SchemaPropertyInfo> GetEnumerator()
        {
            return _properties.Values.GetEnumerator();
        }

        #endregion

        #region IMPLEMENTS

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _properties.Values.GetEnumerator();
        }

        #endregion

        #region PRIVATE MEMBERS

        private IDictionary<string, SchemaPropertyInfo>  _properties;
        private static IDataSchema _baseSchema = new DataSchema(DataSchemaVersion.Base, Enumerable.Empty<SchemaPropertyInfo>());

        #endregion
    }
}
