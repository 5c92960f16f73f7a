/*
 * Reports the instance type for an inject context, and yields lists of instances through an
 * enumerator that the caller steps through.
 */
using System.Collections.Generic;
using ModestTree;
using ModestTree.Util;
using System;
using System.Diagnostics.Contracts;

namespace Zenject
{
    public interface IProvider
    {
        Type GetInstanceType(InjectContext context);

        IEnumerator<List<object>> GetAllInstancesWithInjectSplit(
            InjectContext context, List<TypeValuePair> args);
    }
}
