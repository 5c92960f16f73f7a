/*
 * Versioned, comparable collection of property infos that can be enumerated, counted and indexed
 * by name.
 */
using System;
using System.Collections.Generic;

namespace JalneRel
{
    public interface IDataSchema : IVersioned, IEquatable<IDataSchema>, IEnumerable<SchemaPropertyInfo>
    {
        int Count { get; }
        SchemaPropertyInfo this[string key] { get; }
    }
}
