/*
 * Observable Godzilla data: the grounded or in-air state, a float aggression multiplier, and the
 * Godzilla entity itself.
 */
using UniRx;
using JalneRel;
using Assets.Code.GGJ2017.Values;

namespace Assets.Code.GGJ2017.Models
{
    public interface IGodzillaStateModel : IModel
    {
        IReactiveProperty<GodzillaState> State { get; }
        IReactiveProperty<float> AggressionMultiplier { get; }
        IReactiveProperty<IEntity>  GodzillaEntity{ get; }
    }
}
