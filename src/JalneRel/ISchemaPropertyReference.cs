/*
 * Identifies a schema property by key, value kind and data type, and converts it to
 * SchemaPropertyInfo.
 */
using System;

namespace JalneRel
{
   public interface ISchemaPropertyReference
   {
      string Key { get; }
      DataAdapterValueType ReferenceType { get; }
      Type DataType { get; }

      SchemaPropertyInfo ToSchemaPropertyInfo();
   }
}
