/*
 * Adapts a typed delegate to the untyped copier interface. The TFrom→TTo pair is fixed at
 * construction, and each copy casts both objects and writes into the existing output.
 */
using System;

namespace JalneRel
{
    public class ActionCopier<TFrom, TTo> : ICopier
    {
        #region PUBLIC INTERFACE

        public ActionCopier(Action<TFrom, TTo> copyAction)
        {
            TypePair = new ConverterTypePair(typeof(TFrom), typeof(TTo));
            _copyAction = copyAction;
        }

        #endregion

        #region IMPLEMENTS

        public ConverterTypePair TypePair { get; private set; }

        public void CopyInto(object input, Type fromType, object output)
        {
            // fromType is ignored, and an input or output of the wrong type throws
            // InvalidCastException here.
            _copyAction((TFrom) input, (TTo) output);
        }

        #endregion

        #region PRIVATE MEMBERS

        private readonly Action<TFrom, TTo> _copyAction;

        #endregion
    }
}
