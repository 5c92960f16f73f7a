/*
 * Adapts schemas and data packages to a requested schema version.
 */
using JalneRel;

namespace JalneRel
{
    public interface IDataAdapter
    {
        IDataSchema ProcessSchema(IDataSchema schema, DataSchemaVersion requestedVersion);
        IDataPackage ProcessData(IDataPackage package, DataSchemaVersion requestedVersion);
    }
}

/// <summary>
/// Disk aliases Version1, so both have the value 1, and Model, at int.MaxValue, ranks above every
/// other version.
/// </summary>
public enum DataSchemaVersion
{
    Base = 0,
    Version1 = 1,
    Disk = Version1,
    Model = int.MaxValue
}
