/*
 * Writes a plain value into an existing ReactiveProperty<T>. The value is converted to T through
 * the data map, then assigned by a private generic CopyInto invoked through reflection, with T
 * taken from the output's runtime type.
 */
using System;
using System.Reflection;
using UniRx;

namespace JalneRel
{
    public class ValueToReactivePropertyCopier : ICopier
    {
        #region PUBLIC METHODS

        public ValueToReactivePropertyCopier(IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(typeof(object), typeof(ReactiveProperty<>));
            _dataMap = dataMap;
            // The NonPublic flag skips the public CopyInto, so only the private generic one
            // matches.
            _copyIntoMethod = GetType().GetMethod("CopyInto", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public void CopyInto(object input, Type fromType, object output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            var oType = output.GetType();
            Type[] toTypes;
            if (!oType.IsGenericTypeOf(typeof(ReactiveProperty<>), out toTypes))
                throw new ArgumentException(string.Format("Output type {0} is not a ReactiveProperty<>", oType.Name));

            // A null input has no runtime type, so the declared fromType is passed to the map
            // instead.
            var iType = input == null ? fromType : input.GetType();
            var iVal = _dataMap.Convert( input, iType, toTypes[0] );

            // toTypes holds only T, so the converted value must be a T for the private method's
            // parameters to match.
            _copyIntoMethod.MakeGenericMethod(toTypes).Invoke( this, new[] { iVal, output } );
        }

        #endregion

        #region PRIVATE METHODS

        private void CopyInto<T>(T input, ReactiveProperty<T> output)
        {
            output.Value = input;
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly MethodInfo _copyIntoMethod;

        #endregion
    }
}
