namespace JalneRel
{
    /// <summary>
    /// A data adapter configuration for the model type TModel.
    /// </summary>
    public interface IModelDataAdapterConfiguration<TModel> : IDataAdapterConfiguration where TModel : IModel
    {
    }
}
