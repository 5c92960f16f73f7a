/*
 * Registers the four ReactiveProperty converters and copiers on the data map, each using that same
 * map for inner conversions, and returns the map for chaining.
 */
using UniRx;

namespace JalneRel
{
    public static class UniRxConvertersInstallExtension
    {
        #region PUBLIC METHODS

        public static IDataMap InstallUniRxConverters(this IDataMap dataMap)
        {
            dataMap.AddConverter(new ReactivePropertyConverter( dataMap ));
            dataMap.AddConverter(new InverseReactivePropertyConverter( dataMap ));
            dataMap.AddCopier(new ValueToReactivePropertyCopier(dataMap));
            dataMap.AddCopier(new ReactivePropertyCopier( dataMap ));
            return dataMap;
        }

        #endregion
    }
}
