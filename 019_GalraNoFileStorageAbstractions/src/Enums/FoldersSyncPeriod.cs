namespace GalraNo.FileStorage.Abstractions.Enums;

/// <summary>
/// Sync intervals; Every10Min is pinned to 1 and the ones after follow as 2, 3 and 4.
/// </summary>
public enum FoldersSyncPeriod
{
    /// <summary>
    /// No automatic syncing
    /// </summary>
    Never,
    
    Every10Min = 1,
    
    Every30Min,
    
    Hourly,
    
    /// <summary>
    /// Will be synced once a day
    /// </summary>
    Daily
}
