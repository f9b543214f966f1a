/*
 * Exception type whose message carries a sign-in error read from the page.
 */
using System;

namespace RALDATIA.Agent.Services.Automation
{
    public class AutomationException : Exception
    {
        public AutomationException(string message) : base(message) { }
    }
}
