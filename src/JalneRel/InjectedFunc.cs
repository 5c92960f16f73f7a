using System;

namespace JalneRel
{
    /// <summary>
    /// A function whose parameters were resolved by an entity or effect; a null function means a
    /// parameter could not be resolved, so CanExecute is false.
    /// </summary>
    public class InjectedFunc<TResult>
    {
        private readonly Func<TResult> _func;

        public InjectedFunc( Func<TResult> func, IDelegateInjector injector )
        {
            _func = func;
        }

        public bool CanExecute
        {
            get { return _func != null; }
        }

        /// <summary>
        /// Throws when the parameters could not be resolved; check CanExecute first where that can
        /// happen.
        /// </summary>
        public TResult Execute()
        {
            if ( _func == null )
            {
                throw new InvalidOperationException( string.Format( "Cannot resolve the parameters of a function returning {0}", typeof( TResult ).Name ) );
            }

            return _func();
        }
    }
}
