/*
 * InjectSources chooses which containers a lookup searches; installers add bindings and report
 * whether they are enabled.
 */
using ModestTree;

namespace Zenject
{
    public enum InjectSources
    {
        Any,
        Local,
        Parent,
        AnyParent
    }

    public interface IInstaller
    {
        void InstallBindings();

        bool IsEnabled
        {
            get;
        }
    }
}
