/*
 * Reports the DataSchemaVersion that a versioned item belongs to.
 */
using System;

namespace JalneRel
{
   public interface IVersioned
   {
      DataSchemaVersion Version { get; }
   }
}
