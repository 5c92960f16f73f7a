/*
 * Serves as the base for converters registered against an open generic type definition, with the
 * same definition as both source and target. Subclasses check the concrete types at conversion
 * time and use the shared data map for the type arguments.
 */
using System;

namespace JalneRel
{
    public abstract class GenericConverter : IConverter
    {
        #region PUBLIC METHODS

        public abstract object Convert( object input, Type fromType, Type toType );

        public GenericConverter(Type fromToType, IDataMap dataMap)
        {
            // Closed types such as List<int> are rejected; only definitions such as List<> pass.
            if(!fromToType.IsGenericTypeDefinition)
                throw new ArgumentException( string.Format("Type {0} is not a Generic Type Definition", fromToType.Name) );

            TypePair = new ConverterTypePair( fromToType, fromToType );
            _dataMap = dataMap;
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        #endregion

        #region PROTECTED METHODS

        protected void VerifyGenericType(Type type, Type genericTypeDef)
        {
            if(!type.IsGenericType || type.GetGenericTypeDefinition() != genericTypeDef)
                throw new ArgumentException(string.Format("Input type {0} does not extend List<>", type.Name) );
        }

        #endregion

        #region PROTECTED MEMBERS

        protected IDataMap _dataMap;

        #endregion
    }
}
