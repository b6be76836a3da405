/*
 * Exception type of ProtonLibCore that only passes message, inner exception and serialization data
 * to System.Exception. Inside this namespace an unqualified Exception refers to this class, which
 * is why the base is written System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ProtonLibCore
{
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }
}
