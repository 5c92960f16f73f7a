/*
 * Base class for models that gathers their reactive properties and subscriptions in one composite,
 * so disposing the model disposes them all. AddProperty returns its argument, allowing
 * registration inside a field initializer.
 */
using System;
using UniRx;

namespace JalneRel
{
    public abstract class Model : IModel
    {
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        protected Model()
        {
        }

        protected T AddProperty<T>( T property ) where T : IDisposable
        {
            _compositeDisposable.Add( property );
            return property;
        }

        protected void AddSubscription( IDisposable disposable )
        {
            _compositeDisposable.Add( disposable );
        }

        public virtual void Dispose()
        {
            _compositeDisposable.Dispose();
        }
    }
}
