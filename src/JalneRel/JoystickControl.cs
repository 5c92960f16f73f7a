using UnityEngine;

namespace JalneRel
{
    public class JoystickControl : InputControl
    {
        /// <summary>
        /// Joystick1Button0 is the base here, whereas GetFromKeyCode counts from JoystickButton0,
        /// so a round trip through both depends on how the enums line up.
        /// </summary>
        public JoystickControl( Joystick joystick, JoystickButton button ) : base( KeyCode.Joystick1Button0 + 20 * ( int )joystick + ( int )button )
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
