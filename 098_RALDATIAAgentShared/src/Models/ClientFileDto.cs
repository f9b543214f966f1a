using System;
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// File metadata as stored beside a downloaded file, with the time it was written.
    /// </summary>
    public class ClientFileDto : FileDto
    {
        public DateTime DownloadDate { get; set; }
    }
}
