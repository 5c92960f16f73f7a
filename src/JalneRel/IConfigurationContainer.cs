/*
 * Exposes one configuration object of the generic type.
 */
namespace JalneRel
{
    public interface IConfigurationContainer<TConfiguration>
    {
        TConfiguration Configuration { get; }
    }
}
