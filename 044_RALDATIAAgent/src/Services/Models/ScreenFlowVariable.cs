/*
 * Carries a screen flow identifier as a Guid.
 */
using System;

namespace RALDATIA.Agent.Services.Models
{
    public class ScreenFlowVariable
    {
        public Guid ScreenFlowId { get; set; }
    }
}
