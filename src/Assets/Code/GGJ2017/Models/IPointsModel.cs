/*
 * Model holding an observable integer points value.
 */
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface IPointsModel : IModel
    {
        IReactiveProperty<int> Points { get; }
    }
}
