/*
 * Applies one configuration to a model that the caller passes in.
 */
namespace JalneRel
{
   public interface IEntityModelConfiguration
   {
      void Apply(IModel model);
   }
}
