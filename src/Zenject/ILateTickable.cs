/*
 * Gives objects a LateTick hook, run after the regular per-frame ticks.
 */
using ModestTree;

namespace Zenject
{
   public interface ILateTickable
   {
      void LateTick();
   }
}
