/*
 * Building model exposing observable left and right neighbor entities, plus a lookup from one
 * neighbor entity to its opposite.
 */
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface IBuildingModel : IModel
    {
        IReactiveProperty<IEntity> LeftNeighbor { get; }
        IReactiveProperty<IEntity> RightNeighbor { get; }
        IEntity GetOppositeNeighbor(IEntity neighborEntity);
    }
}
