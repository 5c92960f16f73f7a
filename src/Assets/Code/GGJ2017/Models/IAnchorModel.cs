/*
 * Anchor model holding one observable neighbor entity reference.
 */
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface IAnchorModel : IModel
    {
        IReactiveProperty<IEntity> Neighbor { get; }
    }
}
