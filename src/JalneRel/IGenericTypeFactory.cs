/*
 * Builds a closed generic Type from a definition and the type arguments passed as params.
 */
using System;

namespace JalneRel
{
   public interface IGenericTypeFactory
   {
      Type MakeGenericType(Type genericTypeDefinition, params Type[] typeArguments);
   }
}
