using System;

namespace JalneRel
{
    public static class DelegateInjectorExtensions
    {
        /// <summary>
        /// Lets callers write injector.InjectFunc(func) with TResult inferred from the Func.
        /// </summary>
        public static InjectedFunc<TResult> InjectFunc<T, TResult>( this IDelegateInjector injector, Func<T, TResult> function )
        {
            return injector.InjectFunc<TResult>( function );
        }
    }
}
