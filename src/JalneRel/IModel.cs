using System;

namespace JalneRel
{
   /// <summary>
   /// A model holds reactive state; disposing it releases its properties and subscriptions.
   /// </summary>
   public interface IModel : IDisposable
   {
   }
}
