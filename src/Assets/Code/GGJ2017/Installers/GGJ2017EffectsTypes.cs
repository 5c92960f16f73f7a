/*
 * Effect type enum whose TypeOf attribute links its single value to ExplodingAirplaneEffect.
 */
using Assets.Code.GGJ2017.Effects;
using JalneRel;

namespace Assets.Code.GGJ2017.Installers
{
    public enum GGJ2017EffectsTypes
    {
        [TypeOf(typeof(ExplodingAirplaneEffect))]
        ExplodingAirplane
    }
}
