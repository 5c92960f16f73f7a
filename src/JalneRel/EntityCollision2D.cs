namespace JalneRel
{
    /// <summary>
    /// A 2D collision with an entity.
    /// </summary>
    public class EntityCollision2D : AbstractCollision2D
    {
    }
}
