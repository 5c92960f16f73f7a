/*
 * Registers three data services with the Zenject container; the adapter factory and identifier map
 * are single shared instances, while the schema provider binding sets no scope.
 */
using Zenject;

namespace JalneRel
{
    public class DataAdapterInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IModelDataSchemaProvider>().To<ModelDataSchemaProvider>();
            Container.Bind<IModelAdapterFactory>().To<ModelAdapterFactory>().AsSingle();
            Container.Bind<IModelIdentifierMap>().To<ModelIdentifierMap>().AsSingle();
        }
    }
}
