/*
 * Hands out one data adapter per model type. The model type is closed into ModelDataAdapter<>,
 * resolved from the container on the first request, and cached under that closed type.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace JalneRel
{
    public class ModelAdapterFactory : IModelAdapterFactory
    {
        #region PUBLIC INTERFACE

        public ModelAdapterFactory(IResolver resolver, IGenericTypeFactory genericTypeFactory)
        {
            _resolver = resolver;
            _genericTypeFactory = genericTypeFactory;
        }

        #endregion

        #region IMPLEMENTS

        public IDataAdapter GetModelAdapter(Type modelType)
        {
            var adapterType = _genericTypeFactory.MakeGenericType(typeof (ModelDataAdapter<>), new[] {modelType});
            // The lock makes the lookup and the insert one step, so concurrent first requests
            // resolve only once.
            lock(_adapters)
            {
                IDataAdapter adapter;
                if(!_adapters.TryGetValue(adapterType, out adapter))
                {
                    // A resolved object that is not an IDataAdapter becomes null, and that null is
                    // cached too.
                    adapter = _resolver.Resolve(adapterType) as IDataAdapter;
                    _adapters.Add(adapterType, adapter);
                }
                return adapter;
            }
        }

        #endregion

        #region PRIVATE MEMBERS

        private IResolver _resolver;
        private IGenericTypeFactory _genericTypeFactory;
        private Dictionary<Type, IDataAdapter> _adapters = new Dictionary<Type, IDataAdapter>();

        #endregion
    }
}
