/*
 * Holds a typed reference to a schema property, identified by key and by value kind such as
 * Target; the type argument supplies the property's data type.
 */
using System;

namespace JalneRel
{
    public class SchemaPropertyReference<TType> : ISchemaPropertyReference
    {
        #region PUBLIC INTERFACE

        public SchemaPropertyReference(string key, DataAdapterValueType referenceType)
        {
            this.Key = key;
            this.ReferenceType = referenceType;
        }

        public string Key { get; private set; }
        public DataAdapterValueType ReferenceType { get; private set; }
        public Type DataType { get { return typeof(TType); } }

        public SchemaPropertyInfo ToSchemaPropertyInfo()
        {
            return new SchemaPropertyInfo( Key, DataType );
        }

        public override int GetHashCode()
        {
            // A null key hashes as 0.
            return (Key == null ? 0 : Key.GetHashCode()) + (int)ReferenceType;
        }

        public override bool Equals(object obj)
        {
            var refObj = obj as ISchemaPropertyReference;
            // Any ISchemaPropertyReference with the same key and kind is equal, even if its data
            // type differs.
            return (refObj != null) && refObj.Key == Key && refObj.ReferenceType == ReferenceType;
        }

        #endregion
    }
}
