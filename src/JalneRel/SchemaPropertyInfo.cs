/*
 * Describes a schema property by key, type and tags, none of which change after construction.
 * Equality and hashing look only at key and type, so a copy made by WithTags with other tags still
 * compares equal and takes the same dictionary slot. WithTags returns the same instance when the
 * tags are unchanged and otherwise builds a fresh copy. One shared static instance, with default
 * tags, stands for the ModelIdentifier string property.
 */
using System;

namespace JalneRel
{
    public class SchemaPropertyInfo
    {
        private static readonly SchemaPropertyInfo _modelSchemaProperty = new SchemaPropertyInfo("ModelIdentifier", typeof(string));

        public SchemaPropertyInfo(string key, Type type)
        {
            this.Key = key;
            this.Type = type;
        }

        public static SchemaPropertyInfo ModelSchemaProperty { get { return _modelSchemaProperty; } }

        public string Key { get; private set; }
        public Type Type { get; private set; }
        public SchemaPropertyTags Tags { get; private set; }

        public SchemaPropertyInfo WithTags(SchemaPropertyTags tags)
        {
            if (tags == this.Tags)
            {
                return this;
            }

            // The Tags field is to be treated as immutable
            return new SchemaPropertyInfo(this.Key, this.Type) { Tags = tags };
        }

        public override int GetHashCode()
        {
            return (17 + this.Key.GetHashCode()) * 23 + this.Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is SchemaPropertyInfo)
            {
                SchemaPropertyInfo other = (SchemaPropertyInfo)obj;
                return this.Key == other.Key && this.Type == other.Type;
            }
            return false;
        }

        /// <summary>
        /// Routing through object.Equals makes two nulls equal and null against an instance
        /// unequal, without calling Equals on a null reference.
        /// </summary>
        public static bool operator ==(SchemaPropertyInfo left, SchemaPropertyInfo right)
        {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(SchemaPropertyInfo left, SchemaPropertyInfo right)
        {
            return !object.Equals(left, right);
        }
    }
}
