/*
 * A keyboard control that exposes its key code publicly, reading it through the base class's
 * explicit interface member.
 */
using UnityEngine;

namespace JalneRel
{
    public class KeyboardControl : InputControl
    {
        public KeyboardControl( KeyCode keyCode ) : base( keyCode )
        {
        }

        public KeyCode KeyCode { get { return ( ( IInputControl )this ).KeyCode; } }

        public override string ToString()
        {
            return string.Format( "Keyboard: {0}", KeyCode );
        }
    }
}
