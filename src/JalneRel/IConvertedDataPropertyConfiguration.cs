/*
 * Once a property has been converted to a new type, renaming it is the only further step offered.
 */
namespace JalneRel
{
    public interface IConvertedDataPropertyConfiguration<TType>
    {
        void RenameTo(string newPropertyName);
    }
}
