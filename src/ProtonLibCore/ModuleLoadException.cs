/*
 * Exception for a C++ module that failed to load, passing its message, inner exception and
 * serialization data to System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ProtonLibCore
{
    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Message text for when a second exception follows the one that stopped the C++ module
        /// from loading; it ends in a newline.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }
    }
}
