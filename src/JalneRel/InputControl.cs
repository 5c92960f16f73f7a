/*
 * Base for input controls, each identified by a single Unity KeyCode. GetFromKeyCode sorts a key
 * code into a mouse, joystick or keyboard control. Equality and hashing use only the key code, so
 * controls of different kinds with the same code compare equal.
 */
using UnityEngine;

namespace JalneRel
{
    public abstract class InputControl : IInputControl
    {
        private KeyCode _keyCode;

        protected InputControl( KeyCode keyCode )
        {
            _keyCode = keyCode;
        }

        public static IInputControl GetFromKeyCode( KeyCode keyCode )
        {
            if ( keyCode >= KeyCode.Mouse0 && keyCode <= KeyCode.Mouse6 )
            {
                // Mouse codes are consecutive, so the offset from Mouse0 is the button's enum
                // value.
                return new MouseControl( ( MouseButton )( keyCode - KeyCode.Mouse0 ) );
            }
            else if ( keyCode >= KeyCode.JoystickButton0 && keyCode <= KeyCode.Joystick8Button19 )
            {
                // Joystick codes run in blocks of 20 from JoystickButton0, so the offset divided
                // by 20 picks the joystick and the remainder the button; an offset of 45 gives
                // joystick value 2, button value 5.
                return new JoystickControl( ( Joystick )( ( keyCode - KeyCode.JoystickButton0 ) / 20 ), ( JoystickButton )( ( keyCode - KeyCode.JoystickButton0 ) % 20 ) );
            }
            else
            {
                return new KeyboardControl( keyCode );
            }
        }

        KeyCode IInputControl.KeyCode { get { return _keyCode; } }

        public override int GetHashCode()
        {
            return _keyCode.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            return ( obj is IInputControl && ( ( IInputControl )obj ).KeyCode == _keyCode );
        }
    }
}
