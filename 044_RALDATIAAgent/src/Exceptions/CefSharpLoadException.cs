using System;

namespace RALDATIA.Agent.Exceptions
{
    /// <summary>
    /// CefSharp Load Exception
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class CefSharpLoadException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CefSharpLoadException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public CefSharpLoadException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CefSharpLoadException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public CefSharpLoadException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
