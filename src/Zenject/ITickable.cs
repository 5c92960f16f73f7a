/*
 * Gives objects a Tick hook, which Zenject calls every frame.
 */
using ModestTree;

namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }
}
