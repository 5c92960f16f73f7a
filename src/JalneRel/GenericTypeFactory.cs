/*
 * Builds a closed generic type from a generic definition and its type arguments through
 * reflection, behind an interface.
 */
using System;

namespace JalneRel
{
   public class GenericTypeFactory : IGenericTypeFactory
   {
      public Type MakeGenericType( Type genericTypeDefinition, params Type[] typeArguments )
      {
         return genericTypeDefinition.MakeGenericType( typeArguments );
      }
   }
}
