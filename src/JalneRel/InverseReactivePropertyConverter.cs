/*
 * Builds a new ReactiveProperty<T> from a plain value. The value is first converted to T through
 * the data map, then stored by a private generic setter invoked through reflection, because T is
 * known only at run time.
 */
using System;
using System.Reflection;
using UniRx;

namespace JalneRel
{
    public class InverseReactivePropertyConverter : IConverter
    {
        #region PUBLIC METHODS

        public InverseReactivePropertyConverter(IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(typeof(object), typeof(ReactiveProperty<>));
            _dataMap = dataMap;
            // The setter is found by name, so renaming SetPropertyValue leaves this null and every
            // conversion fails.
            _setPropertyValueMethod = GetType().GetMethod( "SetPropertyValue", BindingFlags.NonPublic | BindingFlags.Instance );
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }
        
        public object Convert(object input, Type fromType, Type toType)
        {
            Type[] args;
            if(!toType.IsGenericTypeOf( typeof(ReactiveProperty<>), out args))
                throw new InvalidOperationException( string.Format("To Type {0} is not a ReactiveProperty<>", toType.Name) );

            // Needs a public parameterless constructor on the target type.
            var prop = Activator.CreateInstance( toType );
            
            var inputVal = _dataMap.Convert(input, fromType, args[0]);
            // args[0] is T, so the setter's cast to ReactiveProperty<T> matches the instance just
            // created.
            _setPropertyValueMethod.MakeGenericMethod( args[0] ).Invoke( this, new[] {prop, inputVal} );

            return prop;
        }

        #endregion

        #region PRIVATE METHODS

        private void SetPropertyValue<T>(object output, T value)
        {
            var prop = (ReactiveProperty<T>) output;
            prop.Value = value;
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly MethodInfo _setPropertyValueMethod;

        #endregion
    }
}
