/*
 * One company's row of the statistics returned by GetFolderSyncStatistics: total incoming bytes
 * and sync count.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

public sealed class ExtStorageFolderStatisticsDto
{
    public Guid CompanyId { get; set; }
    public long TotalIncomingTrafficBytes { get; set; }
    public int TotalSyncCount { get; set; }
}
