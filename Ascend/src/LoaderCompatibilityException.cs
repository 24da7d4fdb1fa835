/*
 * Declares the most specific exception shown, a subtype of ModelLoadException, so handlers that
 * catch ModelLoadException or AscendException also receive it; it adds no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Ascend
{
    [Serializable]
    public class LoaderCompatibilityException : ModelLoadException
    {
        public LoaderCompatibilityException()
        {
        }

        public LoaderCompatibilityException(string message)
            : base(message)
        {
        }

        public LoaderCompatibilityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Passes deserialization data up through ModelLoadException to Exception.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        protected LoaderCompatibilityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
