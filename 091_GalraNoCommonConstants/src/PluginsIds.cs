using System;

namespace GalraNo.Common.Constants
{
    /// <summary>
    /// Ids of the platform modules (plug-ins), used as the content id of module schedule items.
    /// The real platform's value is not known here; this one is fixed for this repository.
    /// </summary>
    public static class PluginsIds
    {
        public static readonly Guid EReceptionist = Guid.Parse("E9E83748-9040-4B3E-A3DA-95C75A71E4E8");
    }
}
