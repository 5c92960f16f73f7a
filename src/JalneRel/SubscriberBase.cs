using System;
using UniRx;

namespace JalneRel
{
    /// <summary>
    /// Base of controls and services that hold subscriptions; Dispose releases them all.
    /// </summary>
    public abstract class SubscriberBase : IDisposable
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>
        /// The target for AddTo, so a subscription lives as long as this subscriber.
        /// </summary>
        protected CompositeDisposable Subscriptions
        {
            get { return _subscriptions; }
        }

        protected void AddSubscription( IDisposable subscription )
        {
            _subscriptions.Add( subscription );
        }

        public virtual void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
