/*
 * Effect lifecycle: active, or destroyed.
 */
namespace JalneRel
{
    public enum EffectState
    {
        Active,
        Destroyed
    }
}
