using System;

namespace RALDATIA.Agent.Services.Models
{
    /// <summary>
    /// Options given as a trailing JSON object on an external application's command line.
    /// </summary>
    public class ExternalApplicationOptions
    {
        public bool ShowTaskButtonForEachWindow { get; set; }
        public bool DoNotHideRootProcess { get; set; }
        public string[] TaskButtonExcludeClass { get; set; } = Array.Empty<string>();
    }
}
