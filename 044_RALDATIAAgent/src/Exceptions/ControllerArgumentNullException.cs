using System;

namespace RALDATIA.Agent.Exceptions
{
    /// <summary>
    /// ControllerArgumentNullException exceptions
    /// </summary>
    internal class ControllerArgumentNullException : ArgumentNullException
    {
        public ControllerArgumentNullException(string paramName) : base(paramName)
        {
        }

        public static void ThrowIfNull(object ob, string name)
        {
            if (ob == null)
            {
                throw new ControllerArgumentNullException(name);
            }
        }
    }
}
