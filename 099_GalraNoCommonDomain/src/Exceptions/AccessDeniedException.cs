using System;

namespace GalraNo.Common.Domain.Exceptions
{
    /// <summary>
    /// The caller may not do what it asked for; the agent answers it with 403.
    /// </summary>
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException()
        {
        }

        public AccessDeniedException(string message) : base(message)
        {
        }
    }
}
