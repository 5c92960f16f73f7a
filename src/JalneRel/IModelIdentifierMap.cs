/*
 * Translates between model Types and string identifiers in both directions, per schema version.
 */
using System;

namespace JalneRel
{
   public interface IModelIdentifierMap
   {
      string GetIdentifierFromModelType(Type modelType, DataSchemaVersion schemaVersion);

      Type GetModelTypeFromIdentifier(string identifier, DataSchemaVersion schemaVersion);
   }
}
