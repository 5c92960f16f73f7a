/*
 * City model: an observable set of building entities and observable left and right anchor
 * entities.
 */
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface ICityModel : IModel
    {
        IReactiveSet<IEntity> Buildings { get; }
        IReactiveProperty<IEntity> LeftAnchor { get; }
        IReactiveProperty<IEntity> RightAnchor { get; }
    }
}
