/*
 * Defines a predicate over an InjectContext that decides whether a binding applies.
 */
using ModestTree;

namespace Zenject
{
    public delegate bool BindingCondition(InjectContext c);
}
