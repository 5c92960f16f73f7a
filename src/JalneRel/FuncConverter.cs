/*
 * Wraps a one-argument delegate as an untyped TFrom→TTo converter; each call casts the input and
 * ignores both passed types.
 */
using System;

namespace JalneRel
{
    public class FuncConverter<TFrom, TTo> : IConverter
    {
        #region PUBLIC METHODS

        public FuncConverter(Func<TFrom, TTo> func)
        {
            _func = func;
            TypePair = new ConverterTypePair(typeof (TFrom), typeof (TTo));
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public object Convert(object input, Type fromType, Type toType)
        {
            // A null input throws here when TFrom is a value type.
            return _func((TFrom) input);
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly Func<TFrom, TTo> _func;

        #endregion
    }
}
