/*
 * Passed to adapter configurations: it references source or target properties by name and type,
 * and starts rules for existing or new properties.
 */
namespace JalneRel
{
    public interface IDataAdapterConfigurator
    {
        SchemaPropertyReference<TType> GetSourceProperty<TType>(string propertyName);
        SchemaPropertyReference<TType> GetTargetProperty<TType>(string propertyName);

        IDataPropertyConfiguration<TType> Property<TType>(string propertyName);
        INewDataPropertyConfiguration<TType> NewProperty<TType>(string propertyName);
    }
}
