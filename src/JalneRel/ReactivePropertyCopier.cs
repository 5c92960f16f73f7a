/*
 * Copies the value of one ReactiveProperty into another existing one, converting between their
 * type arguments through the data map. Both arguments are read from the runtime types and passed
 * to a private generic CopyInto invoked through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UniRx;

namespace JalneRel
{
    public class ReactivePropertyCopier : ICopier
    {
        #region PUBLIC METHODS

        public ReactivePropertyCopier(IDataMap dataMap)
        {
            TypePair = new ConverterTypePair(typeof (ReactiveProperty<>), typeof(ReactiveProperty<>));
            _dataMap = dataMap;
            // The flags exclude public methods, so this finds the private generic CopyInto, not
            // the public interface method of the same name.
            _copyIntoMethod = GetType().GetMethod( "CopyInto", BindingFlags.NonPublic | BindingFlags.Instance );
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public void CopyInto(object input, Type fromType, object output)
        {
            if(output == null)
                throw new ArgumentNullException("output");

            if(input == null)
                throw new ArgumentNullException("input");

            var iType = input.GetType();
            Type[] fromTypes;
            if(!iType.IsGenericTypeOf(typeof(ReactiveProperty<>), out fromTypes))
                throw new ArgumentException(string.Format("Input type {0} is not a ReactiveProperty<>", iType.Name));

            var oType = output.GetType();
            Type[] toTypes;
            if(!oType.IsGenericTypeOf(typeof(ReactiveProperty<>), out toTypes))
                throw new ArgumentException(string.Format("Output type {0} is not a ReactiveProperty<>", oType.Name));

            // Order matters: the input's argument becomes TFrom and the output's becomes TTo. For
            // ReactiveProperty<int> into ReactiveProperty<string>, the call is CopyInto<int,
            // string>.
            var typesAll = fromTypes.Concat( toTypes );
            _copyIntoMethod.MakeGenericMethod( typesAll.ToArray() ).Invoke( this, new[] {input, output} );
        }

        #endregion

        #region PRIVATE METHODS

        private void CopyInto<TFrom, TTo>(ReactiveProperty<TFrom> input, ReactiveProperty<TTo> output)
        {
            // Assigns into the existing output rather than replacing it, so its current
            // subscribers stay attached.
            output.Value = _dataMap.Convert<TFrom, TTo>(input.Value);
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly IDataMap _dataMap;
        private readonly MethodInfo _copyIntoMethod;

        #endregion
    }
}
