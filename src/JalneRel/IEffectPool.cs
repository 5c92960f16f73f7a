/*
 * Hands out effects and takes them back; Return accepts only an IPooledEffect, not a plain
 * IEffect.
 */
namespace JalneRel
{
    public interface IEffectPool
    {
        IEffect Get();
        void Return(IPooledEffect effect);
    }
}
