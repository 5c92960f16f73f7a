/*
 * A control for one mouse button, whose key code is Mouse0 offset by the button's enum value,
 * matching GetFromKeyCode.
 */
using UnityEngine;

namespace JalneRel
{
    public class MouseControl : InputControl
    {
        public MouseControl( MouseButton button ) : base( KeyCode.Mouse0 + ( int )button )
        {
            Button = button;
        }

        public MouseButton Button { get; private set; }

        public override string ToString()
        {
            return string.Format( "Mouse: {0}", Button );
        }
    }
}
