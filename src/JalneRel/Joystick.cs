namespace JalneRel
{
    /// <summary>
    /// AnyJoystick stands for the key codes shared by all joysticks (JoystickButton0 and on), then
    /// one member per joystick, in Unity's key code order.
    /// </summary>
    public enum Joystick
    {
        AnyJoystick,
        Joystick1,
        Joystick2,
        Joystick3,
        Joystick4,
        Joystick5,
        Joystick6,
        Joystick7,
        Joystick8
    }
}
