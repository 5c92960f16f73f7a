/*
 * Two Godzilla states: on the ground or in the air.
 */
namespace Assets.Code.GGJ2017.Values
{
    public enum GodzillaState
    {
        Grounded,
        InAir
    }
}
