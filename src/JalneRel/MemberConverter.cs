/*
 * Converts by creating a fresh target instance and transferring each property the two types share.
 * The shared property list is computed once per type pair in the constructor.
 */
using System;
using System.Collections.Generic;

namespace JalneRel
{
    public class MemberConverter : IConverter
    {
        #region PUBLIC METHODS

        public MemberConverter(Type fromType, Type toType, IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(fromType, toType);
            _dataMap = dataMap;
            _properties = fromType.GetCommonProperties( toType );
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public object Convert(object input, Type fromType, Type toType)
        {
            // Only the exact registered target type is accepted, not a subtype; fromType is not
            // checked.
            if (toType != TypePair.ToType)
                throw new ArgumentException(string.Format("Incorrect To Type: {0} != {1}", toType.Name, TypePair.ToType.Name));

            // Requires a parameterless constructor on the target type.
            var output = Activator.CreateInstance(toType);
            _properties.Apply( pair => _dataMap.TransferValue( pair, input, output ) );
            return output;
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly IEnumerable<MemberInfoPair> _properties;

        #endregion
    }
}
