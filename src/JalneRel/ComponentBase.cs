using System;

namespace JalneRel
{
    /// <summary>
    /// Base of the components bound with BindComponent; their subscriptions end when the object
    /// is destroyed.
    /// </summary>
    public abstract class ComponentBase : MonoSubscriberBase, IComponent
    {
        /// <summary>
        /// Returns its argument so a property can be set and registered in one expression.
        /// </summary>
        protected T AddSubscription<T>( T subscription ) where T : IDisposable
        {
            Subscriptions.Add( subscription );
            return subscription;
        }
    }
}
