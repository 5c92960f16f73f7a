namespace JalneRel
{
    /// <summary>
    /// The pool of one effect type.
    /// </summary>
    public interface IEffectPool<TEffect> : IEffectPool where TEffect : IEffect
    {
    }
}
