/*
 * Exception with only a parameterless and a serialization constructor, so it carries the default
 * System.Exception message.
 */
using System;
using System.Runtime.Serialization;

namespace ProtonLibCore
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
