using Ixdalin.MessageBroker.Contracts.RequestResponse;
using System;

namespace Ixdalin.OSSSO.Configurator.Exceptions
{
    /// <summary>
    /// Carries an error code alongside the message. A null error response fails with a
    /// NullReferenceException before the base constructor runs.
    /// </summary>
    public class DomainException : Exception
    {
        /// <summary>
        /// With no arguments this reports code 500 with the message "Unknown error".
        /// </summary>
        public DomainException() : this(500, "Unknown error")
        {
        }
        
        /// <summary>
        /// Initializes a <see cref="DomainException"/> class with error response.
        /// </summary>
        /// <param name="errorResponse">Error response.</param>
        public DomainException(IErrorResponse errorResponse) : this(errorResponse.ErrorCode, errorResponse.ErrorMessage)
        {
        }

        /// <summary>
        /// Initializes a <see cref="DomainException"/> class. 
        /// </summary>
        /// <param name="errorCode">HTTP error code.</param>
        /// <param name="message">Message.</param>
        public DomainException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Get HTTP error code.
        /// </summary>
        public int ErrorCode { get; }
    }
}
