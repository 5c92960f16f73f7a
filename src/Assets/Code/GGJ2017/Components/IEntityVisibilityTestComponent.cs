/*
 * Component contract with one query: whether a given entity counts as visible.
 */
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public interface IEntityVisibilityTestComponent : IComponent
    {
        bool IsEntityVisible(IEntity entity);
    }
}
