using UnityEngine;

namespace JalneRel
{
    /// <summary>
    /// Reads the engine's Input.
    /// </summary>
    public class UnityInputWrapper : IInputWrapper
    {
        public bool GetKeyDown( KeyCode keyCode )
        {
            return Input.GetKeyDown( keyCode );
        }

        public bool GetKeyUp( KeyCode keyCode )
        {
            return Input.GetKeyUp( keyCode );
        }

        public bool GetMouseButtonDown( int mouseButton )
        {
            return Input.GetMouseButtonDown( mouseButton );
        }

        public bool GetMouseButtonUp( int mouseButton )
        {
            return Input.GetMouseButtonUp( mouseButton );
        }

        public bool GetMouseButton( int mouseButton )
        {
            return Input.GetMouseButton( mouseButton );
        }

        public Vector3 MousePosition
        {
            get { return Input.mousePosition; }
        }

        /// <summary>
        /// The game has no GUI for the mouse to be over, so this is always false.
        /// </summary>
        public bool IsMouseOverGUI
        {
            get { return false; }
        }
    }
}
