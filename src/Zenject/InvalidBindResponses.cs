/*
 * Chooses whether an invalid binding asserts or is skipped.
 */
using ModestTree;
using System.Diagnostics.Contracts;

namespace Zenject
{
    public enum InvalidBindResponses
    {
        Assert,
        Skip
    }
}
