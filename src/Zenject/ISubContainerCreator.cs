/*
 * Builds a child DiContainer from arguments; LoadSceneContainerMode picks no scene container, a
 * child one or a sibling one.
 */
using System.Collections.Generic;
using ModestTree;

namespace Zenject
{
    public enum LoadSceneContainerMode
    {
        None,

        Child,

        Sibling,
    }

    public interface ISubContainerCreator
    {
        DiContainer CreateSubContainer(List<TypeValuePair> args);
    }
}
