namespace JalneRel
{
    /// <summary>
    /// A 3D collision with an entity.
    /// </summary>
    public class EntityCollision3D : AbstractCollision3D
    {
    }
}
