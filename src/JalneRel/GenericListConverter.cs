/*
 * Converts one List<> into another by creating the target list and converting each element, in
 * order, through the data map.
 */
using System;
using System.Collections;

namespace JalneRel
{
    public class GenericListConverter : GenericConverter
    {
        #region PUBLIC METHODS

        public GenericListConverter(IDataMap dataMap) : base(typeof(System.Collections.Generic.List<>), dataMap)
        {
        }

        #endregion

        #region OVERRIDES

        public override object Convert(object input, Type fromType, Type toType)
        {
            var iType = input == null ? fromType : input.GetType();
            
            VerifyGenericType( iType, typeof(System.Collections.Generic.List<>) );
            VerifyGenericType(toType, typeof (System.Collections.Generic.List<>));

            // Element types come from the declared types. Converting List<int> to List<string>
            // makes a new List<string> and passes each int to the map as int→string.
            var iValType = fromType.GetGenericArguments()[0];
            var oValType = toType.GetGenericArguments()[0];

            var inputList = (IList) input;

            var outputList = (IList) Activator.CreateInstance(toType);
            foreach(var val in inputList)
            {
                outputList.Add( _dataMap.Convert(val, iValType, oValType) );
            }

            return outputList;
        }

        #endregion
    }
}
