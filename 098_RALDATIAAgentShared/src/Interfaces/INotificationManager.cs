
namespace RALDATIA.Agent.Shared.Interfaces;

public interface INotificationManager
{
    /// <summary>
    /// Subscribe and Unsubscribe pair up.
    /// </summary>
    void Subscribe();

    void Unsubscribe();

    Task StationDoorStateChanged(Guid storageId, bool isDoorClosed);

    Task UserInteraction();

    Task PluginLicensesChanged();

    Task Reconnected();
    
    /// <summary>
    /// Recalculate rooms status when data has changed. For example meeting are imported or updated. Or devices metadata are modified.
    /// </summary>
    /// <returns></returns>
    Task MeetingsUpdated();
    
    /// <summary>
    /// Recalculate rooms status when data has changed. For example meeting are imported or updated. Or devices metadata are modified.
    /// </summary>
    /// <returns></returns>
    Task RoomUpdated();
}
