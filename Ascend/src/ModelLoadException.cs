/*
 * Declares the middle layer of the hierarchy, between AscendException and
 * LoaderCompatibilityException; each constructor only forwards its arguments to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Ascend
{
    [Serializable]
    public class ModelLoadException : AscendException
    {
        public ModelLoadException()
        {
        }

        public ModelLoadException(string message)
            : base(message)
        {
        }

        public ModelLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed so serialized instances of this type and of its subclasses can be restored.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        protected ModelLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
