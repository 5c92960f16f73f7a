/*
 * Marks a value as belonging to the source or the target side.
 */
namespace JalneRel
{
    public enum DataAdapterValueType
    {
        Source,
        Target
    }
}
