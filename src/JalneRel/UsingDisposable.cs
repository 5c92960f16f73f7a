/*
 * Wraps an action as an IDisposable. Dispose clears the field before it calls the action, so any
 * later or nested Dispose call finds null and does nothing.
 */
using System;

namespace JalneRel
{
    /// <summary>
    /// Runs an action when disposed, once.
    /// </summary>
    public class UsingDisposable : IDisposable
    {
        private Action _onDispose;

        public UsingDisposable( Action onDispose )
        {
            _onDispose = onDispose;
        }

        public void Dispose()
        {
            var onDispose = _onDispose;
            _onDispose = null;
            if ( onDispose != null )
            {
                onDispose();
            }
        }
    }
}
