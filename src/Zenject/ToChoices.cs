/*
 * Chooses whether a binding targets the contract type itself or a concrete type.
 */
using ModestTree;
using System.Diagnostics.Contracts;
using UnityEngine.Scripting;

namespace Zenject
{
    public enum ToChoices
    {
        Self,
        Concrete
    }
}
