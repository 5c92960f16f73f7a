/*
 * Describes one source-to-target version step and registers its property rules on a configurator.
 */
namespace JalneRel
{
    public interface IDataAdapterConfiguration
    {
        DataSchemaVersion SourceVersion { get; }
        DataSchemaVersion TargetVersion { get; }

        void Configure(IDataAdapterConfigurator config);
    }
}
