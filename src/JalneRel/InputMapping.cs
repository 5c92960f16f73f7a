/*
 * Binds one input control to a game Control. It records whether presses over UI count and keeps an
 * observable saying whether the mapping is active.
 */
using System;
using UniRx;

namespace JalneRel
{
    public class InputMapping
    {
        /// <summary>
        /// One shared property for every mapping given no activity stream, so those mappings stay
        /// active.
        /// </summary>
        private static IReadOnlyReactiveProperty<bool> _alwaysTrue = new ReactiveProperty<bool>( true );

        public InputMapping( IInputControl input, Control target, bool includeEventsOverUI = true, UniRx.IObservable<bool> isActive = null )
        {
            Input = input;
            Target = target;
            IncludeEventsOverUI = includeEventsOverUI;

            if ( isActive != null )
            {
                // The supplied stream is prefixed with true, so the mapping starts active and has
                // a value before the caller's stream emits one.
                IsActive = Observable.Concat( Observable.Repeat( true, 1 ), isActive );
            }
            else
            {
                IsActive = _alwaysTrue;
            }
        }

        public IInputControl Input { get; private set; }

        public Control Target { get; private set; }

        public bool IncludeEventsOverUI { get; private set; }

        public UniRx.IObservable<bool> IsActive { get; private set; }
    }
}
