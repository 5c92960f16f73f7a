/*
 * Returns the IDataAdapter to use for a given model Type.
 */
using System;

namespace JalneRel
{
   public interface IModelAdapterFactory
   {
      IDataAdapter GetModelAdapter(Type modelType);
   }
}
