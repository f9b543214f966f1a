using System;
using System.Linq;
using RALDATIA.Agent.Exceptions;
using System.Reflection;

namespace RALDATIA.Agent.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Attempt to Throw Exception as <see cref="CefSharpLoadException"/> if applicable,
        /// useful if you're trying to work out why CefSharp is unable to load
        /// </summary>
        /// <param name="exception">The Exception</param>
        /// <param name="throwOrigin">optionally throw the original exception
        /// if it isn't CefSharp related (default is true)</param>
        public static void TryThrowAsCefSharpLoadException(this ReflectionTypeLoadException exception, bool throwOrigin = true)
        {
            if (exception.LoaderExceptions?.Any(x => x.Message?.Contains("CefSharp") ?? false) ?? false)
            {
                throw new CefSharpLoadException("Could not load CefSharp library.", exception);
            }

            if (throwOrigin)
            {
                throw exception;
            }
        }
    }
}
