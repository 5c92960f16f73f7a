/*
 * Adds Activate and Deactivate to an effect so that a pool can reuse it.
 */
namespace JalneRel
{
   public interface IPooledEffect : IEffect
   {
      void Activate();
      void Deactivate();
   }
}
