namespace JalneRel
{
   /// <summary>
   /// The pool of one entity type.
   /// </summary>
   public interface IEntityPool<TEntity> : IEntityPool where TEntity : IEntity
   {
   }
}
