/*
 * Completes a binding against a DiContainer and says whether subcontainers inherit it.
 */
using ModestTree;

namespace Zenject
{
    public interface IBindingFinalizer
    {
        bool InheritInSubContainers
        {
            get;
        }

        void FinalizeBinding(DiContainer container);
    }
}
