// Stand-in for the engine: Input, a keyboard and mouse that the host sets (Press, Release, SetMousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static HashSet<KeyCode> frameHeld = new HashSet<KeyCode>(), frameDown = new HashSet<KeyCode>(), frameUp = new HashSet<KeyCode>();

        /// <summary>Host: holds the key (Mouse0..Mouse6 are the mouse buttons) from the next frame on.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) pressed.Add(key); }
        /// <summary>Host: lets the key go from the next frame on.</summary>
        public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }
        /// <summary>Host: the mouse position in screen pixels.</summary>
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        internal static void NextFrame()
        {
            frameDown = pressed; frameUp = released;
            pressed = new HashSet<KeyCode>(); released = new HashSet<KeyCode>();
            frameHeld = new HashSet<KeyCode>(held);
            frameHeld.UnionWith(frameDown);
        }
        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); frameHeld.Clear(); frameDown.Clear(); frameUp.Clear();
            mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKey(KeyCode key) => frameHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => frameDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => frameUp.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, Joystick1Button0 = 350, Joystick2Button0 = 370, Joystick3Button0 = 390, Joystick4Button0 = 410,
        Joystick5Button0 = 430, Joystick6Button0 = 450, Joystick7Button0 = 470, Joystick8Button0 = 490, Joystick8Button19 = 509,
    }
}
