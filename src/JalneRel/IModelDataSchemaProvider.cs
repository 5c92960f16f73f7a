/*
 * Returns the data schema for a model Type at a given schema version.
 */
using System;

namespace JalneRel
{
   public interface IModelDataSchemaProvider
   {
      IDataSchema GetModelSchema(Type modelType, DataSchemaVersion schemaVersion);
   }
}
