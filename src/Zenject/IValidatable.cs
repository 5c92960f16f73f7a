/*
 * Gives objects a Validate hook for checking their setup.
 */
namespace Zenject
{
    public interface IValidatable
    {
        void Validate();
    }
}
