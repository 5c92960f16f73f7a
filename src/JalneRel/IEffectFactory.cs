/*
 * Produces an effect through a single Create call.
 */
namespace JalneRel
{
    public interface IEffectFactory
    {
        IEffect Create();
    }
}
