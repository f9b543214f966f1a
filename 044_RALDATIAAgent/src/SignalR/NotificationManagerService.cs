/*
 * Ties the notification manager to the host lifecycle. The constructor takes the hub contexts from
 * dependency injection and passes them on through SetContexts. It casts to the concrete
 * NotificationManager to do so, so if any other INotificationManager implementation is registered,
 * the constructor throws InvalidCastException. The host calls StartAsync, which subscribes, and
 * StopAsync, which unsubscribes; both complete synchronously.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;

namespace RALDATIA.Agent.SignalR;

public class NotificationManagerService : IHostedService
{
    private readonly INotificationManager _notificationManager;

    public NotificationManagerService(INotificationManager notificationManager,
        IHubContext<BarcodeScannersHub, IBarcodeScannersClient> barcodeScannersHubContext,
        IHubContext<ProximitySensorsHub, IProximitySensorsClient> proximitySensorsHubContext,
        IHubContext<PhonesHub, IPhonesClient> phonesHubContext,
        IHubContext<RfidReaderHub, IRfidReaderClient> rfidReaderHubContext,
        IHubContext<ProjectsHub, IProjectsClient> projectsHubContext,
        IHubContext<RecognitionHub, IRecognitionClient> recognitionHubContext,
        IHubContext<StationSignalRHub, IStationSignalRClient> stationHubContext,
        IHubContext<NotificationsHub, INotificationsSignalRClient> notificationsHubContext,
        IHubContext<RoomBookingHub, IRoomBookingClient> roomBookingHubContext,
        IHubContext<CardCollectorHub, ICardCollectorSignalRClient> cardCollectorHubContext,
        IHubContext<PageScannerHub, IPageScannerSignalRClient> pageScannerHubContext)
    {
        _notificationManager = notificationManager;
        ((NotificationManager)notificationManager).SetContexts(barcodeScannersHubContext, proximitySensorsHubContext, phonesHubContext, rfidReaderHubContext, projectsHubContext, recognitionHubContext, stationHubContext, notificationsHubContext, roomBookingHubContext, cardCollectorHubContext, pageScannerHubContext);
    }

    /// <summary>
    /// The constructor has already set the contexts by the time the host calls this, so the
    /// handlers attached by Subscribe can broadcast.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _notificationManager.Subscribe();
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _notificationManager.Unsubscribe();
        return Task.CompletedTask;
    }
}
