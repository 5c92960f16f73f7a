/*
 * Converts an object between types; TypePair states which pair of types it handles.
 */
using System;

namespace JalneRel
{
    public interface IConverter
    {
        ConverterTypePair TypePair { get; }

        object Convert(object input, Type fromType, Type toType);
    }
}
