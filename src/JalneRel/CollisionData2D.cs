namespace JalneRel
{
    /// <summary>
    /// One 2D collision as seen by a collision detection component.
    /// </summary>
    public class CollisionData2D
    {
        /// <summary>
        /// The entity whose component saw the collision.
        /// </summary>
        public readonly IEntity SourceEntity;

        public CollisionData2D( IEntity sourceEntity )
        {
            SourceEntity = sourceEntity;
        }
    }
}
