/*
 * Copies the properties common to two types into an existing target object rather than creating
 * one. Each source value is read from input and handed to the data map's CopyMemberValue along
 * with the target member and the source member's type.
 */
using System;
using System.Collections.Generic;

namespace JalneRel
{
    public class MemberCopier : ICopier
    {
        #region PUBLIC METHODS

        public MemberCopier(Type fromType, Type toType, IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(fromType, toType);
            _dataMap = dataMap;
            _properties = fromType.GetCommonProperties(toType);
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public void CopyInto(object input, Type fromType, object output)
        {
            if (output == null)
                throw new ArgumentNullException("output");
            
            var toType = output.GetType();
            // The runtime type must equal the registered target type exactly, so a subclass
            // instance is rejected.
            if( toType != TypePair.ToType )
                throw new ArgumentException( string.Format( "Incorrect To Type: {0} != {1}", toType.Name, TypePair.ToType.Name ) );

            _properties.Apply( pair => _dataMap.CopyMemberValue( pair.To, output, pair.From.GetMemberValue(input), pair.From.GetMemberType() ) );
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly IEnumerable<MemberInfoPair> _properties;

        #endregion
    }
}
