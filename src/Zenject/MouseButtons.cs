using ModestTree;

namespace Zenject
{
    /// <summary>
    /// None is 0, so Left is 1, unlike the JalneRel MouseButton where LeftButton is 0.
    /// </summary>
    public enum MouseButtons
    {
        None,
        Left,
        Right,
        Middle
    }
}
