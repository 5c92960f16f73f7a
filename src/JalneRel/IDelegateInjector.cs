/*
 * Wraps delegates into injected actions, or into functions returning a typed result.
 */
using System;

namespace JalneRel
{
    public interface IDelegateInjector
    {
        InjectedAction InjectAction(Delegate action);
        InjectedFunc<TResult> InjectFunc<TResult>(Delegate function);
    }
}
