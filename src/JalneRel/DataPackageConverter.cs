/*
 * Serializes data packages to and from a flat JSON object. The object holds the model identifier,
 * an integer schema version under "DataPackageVersion", and one property per schema key. Reading
 * takes the identifier and version and maps them to a model type through the identifier map. It
 * then fetches that type's schema for the stored version and reads each schema property from the
 * JSON as the property's declared type. Writing emits the identifier and version first, then every
 * other schema property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalneRel
{
    public class DataPackageConverter : JsonConverter
    {
        private IModelIdentifierMap _modelIdentifierMap;
        private IModelDataSchemaProvider _modelSchemaProvider;

        public DataPackageConverter( IModelIdentifierMap modelIDMap, IModelDataSchemaProvider modelSchemaProvider )
        {
            _modelIdentifierMap = modelIDMap;
            _modelSchemaProvider = modelSchemaProvider;
        }

        public override bool CanConvert( Type objectType )
        {
            return typeof( IDataPackage ).IsAssignableFrom( objectType );
        }

        public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
        {
            var json = JObject.Load( reader );
            var modelID = json[ SchemaPropertyInfo.ModelSchemaProperty.Key ].Value<string>();
            var dataVersion = ( DataSchemaVersion )json[ "DataPackageVersion" ].Value<int>();
            var modelType = _modelIdentifierMap.GetModelTypeFromIdentifier( modelID, dataVersion );
            var schema = _modelSchemaProvider.GetModelSchema( modelType, dataVersion );
            // Every schema property, the identifier included, is read by its own key, so the JSON
            // must hold a token for each key in the schema of the stored version.
            return new DataPackage( schema, schema.Select( p => new KeyValuePair<SchemaPropertyInfo, object>( p, json[ p.Key ].ToObject( p.Type ) ) ) );
        }

        public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
        {
            var dataPackage = value as IDataPackage;

            string modelID;
            // ReadJson needs the identifier to find the schema, so a package without it could not
            // be read back, and writing refuses it.
            if ( !dataPackage.TryGet<string>( SchemaPropertyInfo.ModelSchemaProperty, out modelID ) )
            {
                throw new ArgumentException( "Data package does not contain a data model id." );
            }

            writer.WriteStartObject();

            writer.WritePropertyName( SchemaPropertyInfo.ModelSchemaProperty.Key );
            writer.WriteValue( modelID );

            writer.WritePropertyName( "DataPackageVersion" );
            writer.WriteValue( ( int )dataPackage.Schema.Version );

            // Write data package contents
            foreach ( var property in dataPackage.Schema.Where( p => p.Key != SchemaPropertyInfo.ModelSchemaProperty.Key ) )
            {
                // The identifier was already written above, so it is skipped here to avoid a
                // duplicate key; the schema's own order sets the order of the rest.
                writer.WritePropertyName( property.Key );
                // WriteValue receives the raw value, not a call through the serializer, so each
                // property value must be a type the JSON writer can write directly.
                writer.WriteValue( dataPackage.Get<object>( property ) );
            }

            writer.WriteEndObject();
        }
    }
}
