/*
 * Hands out entities, new or by Guid, and takes pooled ones back through Return.
 */
using System;

namespace JalneRel
{
   public interface IEntityPool
   {      
      IEntity Get();
      IEntity Get(Guid entityId);
      void Return(IPooledEntity entity);
   }
}
