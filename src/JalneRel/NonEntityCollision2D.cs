namespace JalneRel
{
    /// <summary>
    /// A 2D collision with something that is not an entity.
    /// </summary>
    public class NonEntityCollision2D : AbstractCollision2D
    {
    }
}
