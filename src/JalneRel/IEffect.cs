/*
 * An effect can be observed as a Unit stream, can inject delegates, and can be destroyed.
 */
using System;
using UniRx;

namespace JalneRel
{
    public interface IEffect : UniRx.IObservable<Unit>, IDelegateInjector
    {
        void Destroy();
    }
}
