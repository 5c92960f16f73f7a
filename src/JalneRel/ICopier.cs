/*
 * Copies an input's data into an existing output object instead of returning a new one.
 */
using System;

namespace JalneRel
{
    public interface ICopier
    {
        ConverterTypePair TypePair { get; }

        void CopyInto(object input, Type fromType, object output);
    }
}
