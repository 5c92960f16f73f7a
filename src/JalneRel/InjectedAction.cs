using System;

namespace JalneRel
{
    /// <summary>
    /// An action whose parameters were resolved by an entity or effect. A null action means a
    /// parameter could not be resolved: Execute then does nothing, and OrElse runs its alternative.
    /// </summary>
    public class InjectedAction
    {
        private readonly Action _action;
        private readonly IDelegateInjector _injector;

        public InjectedAction( Action action, IDelegateInjector injector )
        {
            _action = action;
            _injector = injector;
        }

        public bool CanExecute
        {
            get { return _action != null; }
        }

        /// <summary>
        /// Runs this action, then the next one, each only if its own parameters were resolved.
        /// </summary>
        public InjectedAction AndThen( Delegate next )
        {
            var nextAction = _injector.InjectAction( next );
            return new InjectedAction( () =>
            {
                Execute();
                nextAction.Execute();
            }, _injector );
        }

        /// <summary>
        /// Keeps this action when it could be resolved, else takes the alternative.
        /// </summary>
        public InjectedAction OrElse( Delegate alternative )
        {
            return CanExecute ? this : _injector.InjectAction( alternative );
        }

        public void Execute()
        {
            if ( _action != null )
            {
                _action();
            }
        }
    }
}
