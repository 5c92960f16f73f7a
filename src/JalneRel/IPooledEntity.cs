/*
 * Adds activation under a fresh Guid and deactivation, so a pooled entity can take a new id each
 * time.
 */
using System;

namespace JalneRel
{
   public interface IPooledEntity : IEntity
   {
      void Activate(Guid newEntityId);
      void Deactivate();
   }
}
