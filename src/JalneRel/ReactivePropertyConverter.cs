/*
 * Unwraps a ReactiveProperty<T> into its current value and converts that value to the requested
 * type through the data map. T is read from the input's runtime type, and the value is fetched by
 * a private generic getter called through reflection.
 */
using System;
using System.Reflection;
using UniRx;

namespace JalneRel
{
    public class ReactivePropertyConverter : IConverter
    {
        #region PUBLIC METHODS

        public ReactivePropertyConverter(IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(typeof (ReactiveProperty<>), typeof (object));
            _dataMap = dataMap;
            // The getter is found by name, so renaming GetPropertyValue makes this null and breaks
            // every conversion.
            _getPropertyValueMethod = GetType().GetMethod( "GetPropertyValue", BindingFlags.NonPublic | BindingFlags.Instance );
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public object Convert(object input, Type fromType, Type toType)
        {
            if(input == null)
                throw new ArgumentNullException("input");

            var iType = input.GetType();
            Type[] args;
            if(!iType.IsGenericTypeOf( typeof(ReactiveProperty<>), out args))
                throw new ArgumentException( string.Format("Input type {0} is not a ReactiveProperty<>", iType.Name) );

            var val = _getPropertyValueMethod.MakeGenericMethod( args[0] ).Invoke( this, new[] {input} );
            // The value's runtime type is preferred, so a subclass stored in the property converts
            // as itself; a null value falls back to T.
            var valType = val == null ? args[0] : val.GetType();
            return _dataMap.Convert(val, valType, toType);
        }

        #endregion

        #region PRIVATE METHODS

        private T GetPropertyValue<T>(object input)
        {
            var prop = (ReactiveProperty<T>) input;
            return prop.Value;
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly MethodInfo _getPropertyValueMethod;

        #endregion
    }
}
