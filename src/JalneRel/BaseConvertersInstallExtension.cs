using System;

namespace JalneRel
{
    public static class BaseConvertersInstallExtension
    {
        #region PUBLIC METHODS

        public static IDataMap InstallBaseConverters(this IDataMap dataMap)
        {
            // Type to string uses the assembly-qualified name, so Type.GetType finds the type in any
            // assembly; it returns null if the name cannot be resolved.
            dataMap.AddConverter<Type, string>(type => type.AssemblyQualifiedName, Type.GetType);
            // Registers element-wise conversion for List<> to List<>.
            dataMap.AddConverter(new GenericListConverter(dataMap));
            return dataMap;
        }

        #endregion
    }
}
