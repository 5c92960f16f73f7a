/*
 * Data described by a schema and read by property key through Get or TryGet.
 */
namespace JalneRel
{
    public interface IDataPackage
    {
        IDataSchema Schema { get; }

        T Get<T>(SchemaPropertyInfo key);
        bool TryGet<T>(SchemaPropertyInfo key, out T value);
    }
}
