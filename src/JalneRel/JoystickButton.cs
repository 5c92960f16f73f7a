namespace JalneRel
{
    /// <summary>
    /// The 20 buttons of a joystick, as numbered by Unity's key codes.
    /// </summary>
    public enum JoystickButton
    {
        Button0,
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6,
        Button7,
        Button8,
        Button9,
        Button10,
        Button11,
        Button12,
        Button13,
        Button14,
        Button15,
        Button16,
        Button17,
        Button18,
        Button19
    }
}
