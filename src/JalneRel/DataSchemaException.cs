/*
 * An exception that carries a message and an optional inner exception as its cause.
 */
using System;

namespace JalneRel
{
    public class DataSchemaException : Exception
    {
        public DataSchemaException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
