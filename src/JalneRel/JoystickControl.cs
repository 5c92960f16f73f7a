/*
 * A control for one button of one joystick; its key code is JoystickButton0 plus 20 per joystick
 * plus the button, the inverse of the split in GetFromKeyCode.
 */
using UnityEngine;

namespace JalneRel
{
    public class JoystickControl : InputControl
    {
        public JoystickControl( Joystick joystick, JoystickButton button ) : base( KeyCode.JoystickButton0 + 20 * ( int )joystick + ( int )button )
        {
            Joystick = joystick;
            Button = button;
        }

        public Joystick Joystick { get; private set; }
        public JoystickButton Button { get; private set; }

        public override string ToString()
        {
            return string.Format( "Joystick {0}: {1}", Joystick, Button );
        }
    }
}
