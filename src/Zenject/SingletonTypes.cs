/*
 * Records the kind of source a singleton binding came from, such as a type, method, instance,
 * prefab, resource, factory, getter or subcontainer.
 */
using ModestTree;
using ModestTree.Util;
using System.Diagnostics.Contracts;

namespace Zenject
{
    public enum SingletonTypes
    {
        To,
        ToMethod,

        ToSubContainerMethod,
        ToSubContainerInstaller,

        ToInstance,
        ToPrefab,
        ToPrefabResource,
        ToFactory,
        ToGameObject,
        ToComponent,
        ToComponentGameObject,
        ToGetter,
        ToResolve,
        ToResource,
        ToSubContainerPrefab,
        ToSubContainerPrefabResource
    }
}
