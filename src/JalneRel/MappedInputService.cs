/*
 * Turns raw key events into Pressed and Released events per Control. Each mapping added to the
 * reactive collection gets a subscription that tracks whether its key is held. The key only counts
 * while the mapping, the input focus and the subscription itself are all active, and each rise or
 * fall adjusts a counter shared by the target control. A control reports Pressed when its counter
 * goes from 0 to 1 and Released from 1 to 0, so several keys on one control act as one. Removing,
 * replacing or clearing mappings runs their teardown.
 */
using System;
using System.Collections.Generic;
using UniRx;
using System.Linq;

namespace JalneRel
{
    public class MappedInputService : SubscriberBase, IMappedInputService
    {
        private readonly IReactiveCollection<InputMapping> _inputMappings = new ReactiveCollection<InputMapping>();
        /// <summary>
        /// One counter per Control value, created up front so every enum value can be looked up;
        /// each counts the mappings currently held for that control.
        /// </summary>
        private ReactiveDictionary<Control, IReactiveProperty<int>> _controlStates = new ReactiveDictionary<Control, IReactiveProperty<int>>();
        private IReactiveProperty<bool> _isActive = new ReactiveProperty<bool>( true );
        /// <summary>
        /// Teardown for each live mapping, also serving as the record used to reject adding one
        /// mapping twice.
        /// </summary>
        private Dictionary<InputMapping, Action> _disposeActions = new Dictionary<InputMapping, Action>();

        public MappedInputService( IInputService inputService )
        {
            foreach( var control in Enum.GetValues( typeof( Control ) ).Cast<Control>() )
            {
                _controlStates.Add( control, new ReactiveProperty<int>( 0 ) );
            }

            // A replaced mapping counts as the new one added and the old one removed.
            AddSubscription( _inputMappings.ObserveAdd().Merge( _inputMappings.ObserveReplace().Select( e => new CollectionAddEvent<InputMapping>( e.Index, e.NewValue ) ) ).Subscribe( e =>
            {
                var mapping = e.Value;
                if ( _disposeActions.ContainsKey( mapping ) )
                {
                    throw new Exception( "Cannot add the same input mapping twice." );
                }

                var counter = _controlStates[ mapping.Target ];
                // Set false on teardown so the combined value drops and a held key gives its count
                // back before the subscription ends.
                var subscriptionActive = new ReactiveProperty<bool>( true );

                // A leading false gives Pairwise a starting value, so the first held state counts
                // as a rise. Key-up events are taken even over UI, so a release there still ends a
                // press that key-down admitted.
                var disposable = Observable.Concat(
                    new bool[1 ].ToObservable(),
                    Observable.CombineLatest(
                        Observable.Merge(
                            inputService.KeyDownEvents( mapping.Input.KeyCode, mapping.IncludeEventsOverUI ).Select( _ => true ),
                            inputService.KeyUpEvents( mapping.Input.KeyCode, true ).Select( _ => false )
                        ),
                        mapping.IsActive,
                        _isActive,
                        subscriptionActive,
                        ( pressed, mappingActive, inputActive, subActive ) => pressed && mappingActive && inputActive && subActive
                    )
                ).Pairwise().Subscribe( p =>
                {
                    // Only changes move the counter; repeated equal values, such as the mapping
                    // going inactive while the key is up, leave it unchanged.
                    if ( !p.Previous && p.Current )
                    {
                        counter.Value++;
                    }
                    else if ( !p.Current && p.Previous )
                    {
                        counter.Value--;
                    }
                } );

                _disposeActions.Add( mapping, () =>
                {
                    // Order matters: the false must pass through the pipeline before disposal, or
                    // a held key would leave the counter raised.
                    subscriptionActive.Value = false;
                    disposable.Dispose();
                } );
            } ) );

            AddSubscription( _inputMappings.ObserveRemove().Merge( _inputMappings.ObserveReplace().Select( e => new CollectionRemoveEvent<InputMapping>( e.Index, e.OldValue ) ) ).Subscribe( e =>
            {
                Action action;
                // Only mappings set up by the add handler have teardown; any other value is
                // ignored.
                if ( _disposeActions.TryGetValue( e.Value, out action ) )
                {
                    _disposeActions.Remove( e.Value );
                    action();
                }
            } ) );

            // Runs every teardown and forgets all mappings; used when the collection is reset and
            // handed to the disposable registered below.
            Action releaseAll = () =>
            {
                foreach ( var action in _disposeActions.Values )
                {
                    action();
                }

                _disposeActions.Clear();
            };

            // Clearing the collection tears down every mapping, as removing each would.
            AddSubscription( _inputMappings.ObserveReset().Subscribe( _ => releaseAll() ) );

            AddSubscription( new UsingDisposable( releaseAll ) );
        }

        public IReactiveCollection<InputMapping> InputMappings { get { return _inputMappings; } }

        public UniRx.IObservable<ControlState> GetControlState( Control control )
        {
            // The property's current value only primes Pairwise, so a subscriber hears later
            // transitions, not the state at subscribe time. With two keys on one control, 0 to 1
            // gives Pressed, 1 to 2 and 2 to 1 give nothing, and 1 to 0 gives Released.
            return _controlStates[ control ].Pairwise().Select( p =>
            {
                if ( p.Previous == 0 && p.Current == 1 )
                {
                    return ( ControlState? )ControlState.Pressed;
                }
                else if ( p.Previous == 1 && p.Current == 0 )
                {
                    return ( ControlState? )ControlState.Released;
                }

                return null;
            } ).Where( s => s.HasValue ).Select( s => s.Value );
        }

        private void OnApplicationFocus( bool focused )
        {
            // False turns every mapping's combined value false, so controls held at that moment
            // are released.
            _isActive.Value = focused;
        }
    }
}
