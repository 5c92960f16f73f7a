namespace JalneRel
{
    /// <summary>
    /// Base of the 2D collisions a collider component reports, with an entity or with anything else.
    /// </summary>
    public abstract class AbstractCollision2D
    {
    }
}
