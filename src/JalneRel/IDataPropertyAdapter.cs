/*
 * Adapts one source property to one target property in a given direction, and reports the
 * properties that step depends on in that direction.
 */
using System.Collections.Generic;

namespace JalneRel
{
    public interface IDataPropertyAdapter
    {
        SchemaPropertyInfo SourceProperty { get; }
        SchemaPropertyInfo TargetProperty { get; }

        void Process(DataAdapterContext context, ProcessDirection direction);

        IEnumerable<SchemaPropertyInfo> GetDependencies(ProcessDirection direction);
    }
}
