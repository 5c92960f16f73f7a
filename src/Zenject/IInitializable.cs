/*
 * Gives objects an Initialize hook, which Zenject runs once at startup after injection.
 */
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
