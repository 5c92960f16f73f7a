/*
 * Gives objects a FixedTick hook, which Zenject calls in step with Unity's FixedUpdate.
 */
using ModestTree;

namespace Zenject
{
    public interface IFixedTickable
    {
        void FixedTick();
    }
}
