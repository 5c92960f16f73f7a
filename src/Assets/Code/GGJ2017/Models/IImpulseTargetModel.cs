/*
 * Model holding one observable target entity that can be changed.
 */
using Assets.Code.GGJ2017.Values;
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface IImpulseTargetModel : IModel
    {
        IReactiveProperty<IEntity> Target { get; }
    }
}
