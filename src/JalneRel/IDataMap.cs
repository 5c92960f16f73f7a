/*
 * Registry of converters and copiers, with checks for whether a given type pair can be copied or
 * converted before doing so.
 */
using System;

namespace JalneRel
{
    public interface IDataMap
    {
        void AddConverter(IConverter converter);
        void AddCopier(ICopier copier);

        bool CanCopyInto(Type fromType, Type toType);
        bool CanConvert(Type fromType, Type toType);

        void CopyInto(object input, Type fromType, object output);
        object Convert(object input, Type fromType, Type toType);
    }
}
