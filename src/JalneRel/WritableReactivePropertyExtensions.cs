using System;
using UniRx;

namespace JalneRel
{
    public static class WritableReactivePropertyExtensions
    {
        /// <summary>
        /// A writable property that also takes every value of the source until it is disposed
        /// (UniRx's ToReactiveProperty gives a read-only one).
        /// </summary>
        public static ReactiveProperty<T> ToWritableReactiveProperty<T>( this UniRx.IObservable<T> source )
        {
            return new SourcedReactiveProperty<T>( source );
        }

        private class SourcedReactiveProperty<T> : ReactiveProperty<T>
        {
            private readonly IDisposable _sourceSubscription;

            public SourcedReactiveProperty( UniRx.IObservable<T> source )
            {
                _sourceSubscription = source.Subscribe( value => Value = value );
            }

            protected override void Dispose( bool disposing )
            {
                _sourceSubscription.Dispose();
                base.Dispose( disposing );
            }
        }
    }
}
