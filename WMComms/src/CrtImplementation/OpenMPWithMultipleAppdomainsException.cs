using System;

namespace CrtImplementation
{
    /// <summary>
    /// Exception to be thrown if the assembly is being run in multiple app domains.
    /// </summary>
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Protected constructor used when deserializing an exception.
        /// </summary>
        /// <param name="info">Serialized information object.</param>
        /// <param name="context">Streaming context information.</param>
        protected OpenMPWithMultipleAppdomainsException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
        {
            // no additional information
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
