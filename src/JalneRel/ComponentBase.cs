using System;
using UniRx;
using UnityEngine;

namespace JalneRel
{
    /// <summary>
    /// Base of the components bound with BindComponent; their subscriptions end when the object
    /// is destroyed.
    /// </summary>
    public abstract class ComponentBase : MonoBehaviour, IComponent
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        /// <summary>
        /// Returns its argument so a property can be set and registered in one expression.
        /// </summary>
        protected T AddSubscription<T>( T subscription ) where T : IDisposable
        {
            _subscriptions.Add( subscription );
            return subscription;
        }

        protected virtual void OnDestroy()
        {
            _subscriptions.Dispose();
        }
    }
}
