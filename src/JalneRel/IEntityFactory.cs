/*
 * Creates an entity, with a flag choosing whether it comes from a pool.
 */
namespace JalneRel
{
   public interface IEntityFactory
   {
      IEntity Create(bool pooled);
   }
}
