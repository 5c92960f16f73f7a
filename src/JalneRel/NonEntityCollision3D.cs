namespace JalneRel
{
    /// <summary>
    /// A 3D collision with something that is not an entity.
    /// </summary>
    public class NonEntityCollision3D : AbstractCollision3D
    {
    }
}
