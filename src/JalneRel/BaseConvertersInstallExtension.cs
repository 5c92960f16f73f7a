using System;

namespace JalneRel
{
    public static class BaseConvertersInstallExtension
    {
        #region PUBLIC METHODS

        public static IDataMap InstallBaseConverters(this IDataMap dataMap)
        {
            // Type to string uses FullName. String back to Type uses Type.GetType, which returns
            // null if the name cannot be resolved.
            dataMap.AddConverter<Type, string>(type => type.FullName, Type.GetType);
            // Registers element-wise conversion for List<> to List<>.
            dataMap.AddConverter(new GenericListConverter(dataMap));
            return dataMap;
        }

        #endregion
    }
}
