/*
 * Keeps a MonoBehaviour's subscriptions in one CompositeDisposable, added through AddSubscription
 * or Subscriptions, and disposes them all when the object is destroyed.
 */
using System;
using UniRx;
using UnityEngine;

namespace JalneRel
{
    /// <summary>
    /// A MonoBehaviour that holds subscriptions and releases them when it is destroyed.
    /// </summary>
    public abstract class MonoSubscriberBase : MonoBehaviour
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        protected CompositeDisposable Subscriptions
        {
            get { return _subscriptions; }
        }

        protected void AddSubscription( IDisposable subscription )
        {
            _subscriptions.Add( subscription );
        }

        public void Dispose()
        {
            // UniRx's CompositeDisposable disposes anything added after this at once.
            _subscriptions.Dispose();
        }

        /// <summary>
        /// An override must call base.OnDestroy, or the subscriptions stay alive.
        /// </summary>
        protected virtual void OnDestroy()
        {
            Dispose();
        }
    }
}
