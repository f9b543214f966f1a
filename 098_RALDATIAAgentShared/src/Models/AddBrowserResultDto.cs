using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class AddBrowserResultDto
    {
        public Guid BrowserId { get; set; }
    }
}
