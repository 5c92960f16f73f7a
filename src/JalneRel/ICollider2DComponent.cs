/*
 * Subjects for 2D collisions: one for entity collisions, one for non-entity collisions, and one
 * carrying all collisions as AbstractCollision2D.
 */
using JalneRel;
using UniRx;
namespace JalneRel
{
    public interface ICollider2DComponent : IComponent
    {
        ISubject<EntityCollision2D> EntityCollisions { get; }
        ISubject<NonEntityCollision2D> NonEntityCollisions { get; }
        ISubject<AbstractCollision2D> AllCollisions { get; }
    }
}
