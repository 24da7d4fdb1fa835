/*
 * Defines the root exception type for the Ascend namespace; the other exceptions shown derive from
 * it, so catching it also catches model-load and loader-compatibility failures.
 */
using System;
using System.Runtime.Serialization;

namespace Ascend
{
    [Serializable]
    public class AscendException : Exception
    {
        public AscendException()
        {
        }

        public AscendException(string message)
            : base(message)
        {
        }

        public AscendException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; the derived exception types chain their own
        /// serialization constructors to this one.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        protected AscendException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
