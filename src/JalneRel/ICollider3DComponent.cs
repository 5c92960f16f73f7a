/*
 * Subjects for 3D collisions: one for entity collisions, one for non-entity collisions, and one
 * carrying all collisions as AbstractCollision3D.
 */
using JalneRel;
using UniRx;
namespace JalneRel
{
    public interface ICollider3DComponent : IComponent
    {
        ISubject<EntityCollision3D> EntityCollisions { get; }
        ISubject<NonEntityCollision3D> NonEntityCollisions { get; }
        ISubject<AbstractCollision3D> AllCollisions { get; }
    }
}
