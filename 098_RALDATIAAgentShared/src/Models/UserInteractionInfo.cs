/*
 * Records the time of the last input alongside the idle time span.
 */
using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class UserInteractionInfo
    {
        public DateTime LastInputTime { get; set; }

        public TimeSpan IdleTime { get; set; }
    }
}
