/*
 * Whether a control is currently pressed or released.
 */
namespace JalneRel
{
    public enum ControlState
    {
        Pressed,
        Released
    }
}
