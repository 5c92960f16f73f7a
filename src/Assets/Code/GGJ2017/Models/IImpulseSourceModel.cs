/*
 * Holds an optional pending impulse; a null value means none is pending.
 */
using Assets.Code.GGJ2017.Values;
using UniRx;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public interface IImpulseSourceModel : IModel
    {
        IReactiveProperty<Impulse?> PendingImpulse { get; }
    }
}
