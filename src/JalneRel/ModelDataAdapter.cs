/*
 * Combines one DataAdapter per injected configuration for TModel into a composite; an empty
 * configuration list gives a composite with no adapters.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace JalneRel
{
    public class ModelDataAdapter<TModel> : CompositeDataAdapter where TModel : IModel
    {
        #region PUBLIC INTERFACE

        public ModelDataAdapter(List<IModelDataAdapterConfiguration<TModel>> adapterConfigurations) 
            : base( adapterConfigurations.Select(c => new DataAdapter(c)).ToArray() )
        {
        }

        #endregion
    }
}
