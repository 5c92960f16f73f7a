using UniRx;
using UnityEngine;

namespace JalneRel
{
    /// <summary>
    /// Turns the input state read on every update into event streams. Events are dropped while the
    /// mouse is over the GUI unless includeEventsOverUI is set.
    /// </summary>
    public class InputService : IInputService
    {
        private readonly IInputWrapper _input;
        private readonly IObservable<long> _update;

        public InputService( IInputWrapper input, IObservable<long> update )
        {
            _input = input;
            _update = update;
        }

        public IObservable<KeyCode> KeyDownEvents( KeyCode keyCode, bool includeEventsOverUI = false )
        {
            return _update
                .Where( _ => _input.GetKeyDown( keyCode ) && ( includeEventsOverUI || !_input.IsMouseOverGUI ) )
                .Select( _ => keyCode );
        }

        public IObservable<KeyCode> KeyUpEvents( KeyCode keyCode, bool includeEventsOverUI = false )
        {
            return _update
                .Where( _ => _input.GetKeyUp( keyCode ) && ( includeEventsOverUI || !_input.IsMouseOverGUI ) )
                .Select( _ => keyCode );
        }

        /// <summary>
        /// One inner stream per hold: it emits the key on every update until the key comes up.
        /// </summary>
        public IObservable<IObservable<KeyCode>> KeyHeldEvents( KeyCode keyCode, bool includeEventsOverUI = false )
        {
            return KeyDownEvents( keyCode, includeEventsOverUI )
                .Select( _ => _update
                    .TakeWhile( __ => !_input.GetKeyUp( keyCode ) )
                    .Select( __ => keyCode ) );
        }

        public IObservable<Vector3> MouseDownEvents( int mouseButton, bool includeEventsOverUI = false )
        {
            return _update
                .Where( _ => _input.GetMouseButtonDown( mouseButton ) && ( includeEventsOverUI || !_input.IsMouseOverGUI ) )
                .Select( _ => _input.MousePosition );
        }

        public IObservable<Vector3> MouseUpEvents( int mouseButton, bool includeEventsOverUI = false )
        {
            return _update
                .Where( _ => _input.GetMouseButtonUp( mouseButton ) && ( includeEventsOverUI || !_input.IsMouseOverGUI ) )
                .Select( _ => _input.MousePosition );
        }

        /// <summary>
        /// The mouse position on every update while the button is held.
        /// </summary>
        public IObservable<Vector3> MouseDragEvents( int mouseButton )
        {
            return _update
                .Where( _ => _input.GetMouseButton( mouseButton ) )
                .Select( _ => _input.MousePosition );
        }

        /// <summary>
        /// One inner stream per drag, from the button going down until it comes up.
        /// </summary>
        public IObservable<IObservable<Vector3>> MouseDragObservables( int mouseButton )
        {
            return MouseDownEvents( mouseButton, true )
                .Select( _ => MouseDragEvents( mouseButton ).TakeUntil( MouseUpEvents( mouseButton, true ) ) );
        }

        public IObservable<Vector3> MousePosition
        {
            get { return _update.Select( _ => _input.MousePosition ); }
        }

        /// <summary>
        /// How far the mouse moved, on each update that it moved.
        /// </summary>
        public IObservable<Vector3> MouseMovements
        {
            get { return MousePosition.Pairwise( ( previous, current ) => current - previous ).Where( delta => delta != Vector3.zero ); }
        }

        public IObservable<bool> IsMouseOverGUI
        {
            get { return _update.Select( _ => _input.IsMouseOverGUI ).DistinctUntilChanged(); }
        }
    }
}
