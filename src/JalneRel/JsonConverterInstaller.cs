/*
 * Binds the JsonConverter service to DataPackageConverter in the Zenject container.
 */
using Newtonsoft.Json;
using Zenject;

namespace JalneRel
{
    public class JsonConverterInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<JsonConverter>().To<DataPackageConverter>();
        }
    }
}
