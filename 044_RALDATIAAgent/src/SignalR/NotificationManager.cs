/*
 * Forwards device, download, recognition and provider events to SignalR clients, broadcasting each
 * one to every client of the matching hub. The hub contexts come in through SetContexts after
 * construction, and the event handlers read those fields, so SetContexts has to run before
 * Subscribe. Subscribe attaches handlers to the service-level events. Once the device list is
 * loaded, it also attaches handlers to the events of each device. Unsubscribe detaches the
 * handlers that Subscribe attached directly. The public Task methods let other code push station,
 * notification and room-booking messages straight to clients.
 */
using System.ComponentModel;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Agent.SignalR.Clients;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.SignalR;

namespace RALDATIA.Agent.SignalR;

public class NotificationManager : INotificationManager
{
    private readonly IDeviceManager _deviceManager;
    /// <summary>
    /// These hub context fields are not readonly because SetContexts assigns them after the
    /// constructor has run, and they stay null until it does.
    /// </summary>
    private IHubContext<BarcodeScannersHub,IBarcodeScannersClient> _barcodeScannersHubContext;
    private IHubContext<RfidReaderHub, IRfidReaderClient> _rfidReaderHubContext;
    private IHubContext<ProximitySensorsHub, IProximitySensorsClient> _proximitySensorsHubContext;
    private IHubContext<PhonesHub, IPhonesClient> _phonesHubContext;
    private IHubContext<ProjectsHub, IProjectsClient> _projectsHubContext;
    private IHubContext<RecognitionHub, IRecognitionClient> _recognitionHubContext;
    private IHubContext<StationSignalRHub, IStationSignalRClient> _stationHubContext;
    private IHubContext<NotificationsHub, INotificationsSignalRClient> _notificationsHubContext;
    private IHubContext<RoomBookingHub, IRoomBookingClient> _roomBookingHubContext;
    private IHubContext<CardCollectorHub, ICardCollectorSignalRClient> _cardCollectorHubContext;
    private IHubContext<PageScannerHub, IPageScannerSignalRClient> _pageScannerHubContext;

    private readonly IDownloadService _downloadService;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IRecognitionService _recognitionService;
    private readonly ICommunicationDataProvider _communicationDataProvider;
    private readonly global::NLog.Logger _logger = global::NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The constructor only stores the services; it attaches no handlers, so no events are observed
    /// until Subscribe is called.
    /// </summary>
    public NotificationManager(
        IDeviceManager deviceManager,
        IDownloadService downloadService,
        IDeviceInfoProvider deviceInfoProvider,
        IRecognitionService recognitionService, 
        ICommunicationDataProvider communicationDataProvider)
    {
        _deviceManager = deviceManager;
        _downloadService = downloadService;
        _deviceInfoProvider = deviceInfoProvider;
        _recognitionService = recognitionService;
        _communicationDataProvider = communicationDataProvider;
    }

    /// <summary>
    /// This is called from the NotificationManagerService constructor, which runs before that
    /// hosted service calls Subscribe, so every handler finds its context set.
    /// </summary>
    public void SetContexts(IHubContext<BarcodeScannersHub, IBarcodeScannersClient> barcodeScannersHubContext,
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
        _barcodeScannersHubContext = barcodeScannersHubContext;
        _proximitySensorsHubContext = proximitySensorsHubContext;
        _phonesHubContext = phonesHubContext;
        _rfidReaderHubContext = rfidReaderHubContext;
        _projectsHubContext = projectsHubContext;
        _recognitionHubContext = recognitionHubContext;
        _stationHubContext = stationHubContext;
        _notificationsHubContext = notificationsHubContext;
        _roomBookingHubContext = roomBookingHubContext;
        _cardCollectorHubContext = cardCollectorHubContext;
        _pageScannerHubContext = pageScannerHubContext;
    }

    public void Subscribe()
    {
        // The handler is attached first and the flag is checked after it. If loading had already
        // finished, the event will not fire again, so OnDevicesLoaded is called directly; it
        // ignores both of its arguments, which makes the nulls harmless.
        _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
        if (_deviceManager.DevicesLoaded)
        {
            OnDevicesLoaded(null, null);
        }

        // The download service can be null, in which case project content updates are never
        // relayed; Unsubscribe makes the same check before detaching.
        if (_downloadService != null)
        {
            _downloadService.ContentUpdated += OnProjectConfigUpdated;
        }
        _deviceInfoProvider.PropertyChanged += OnDeviceInfoProviderPropertyChanged;
        _recognitionService.MaskRecognized += OnMaskRecognized;
        _deviceInfoProvider.RoomIdDeviceVariableChanged += OnRoomIdDeviceVariableChanged;
        _communicationDataProvider.PropertyChanged += OnCommunicationDataProviderPropertyChanged;
    }

    public void Unsubscribe()
    {
        _deviceManager.DevicesLoadedEvent -= OnDevicesLoaded;
        if (_downloadService != null)
        {
            _downloadService.ContentUpdated -= OnProjectConfigUpdated;
        }
        _deviceInfoProvider.PropertyChanged -= OnDeviceInfoProviderPropertyChanged;
        _recognitionService.MaskRecognized -= OnMaskRecognized;
        _deviceInfoProvider.RoomIdDeviceVariableChanged -= OnRoomIdDeviceVariableChanged;
        _communicationDataProvider.PropertyChanged -= OnCommunicationDataProviderPropertyChanged;
    }

    /// <summary>
    /// This is an async void event handler, so the catch keeps a failed send from escaping to
    /// whatever raised the event. Only a change to AccessToken leads to a broadcast, and every
    /// other property name is ignored.
    /// </summary>
    private async void OnCommunicationDataProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            if(e.PropertyName == nameof(ICommunicationDataProvider.AccessToken))
            {
                // AccessTokenRefreshed already catches and logs its own send errors, so in
                // practice this outer catch only guards the property-name check.
                await AccessTokenRefreshed();
            }
        }
        catch (Exception exception) // stop System from killing thread
        {
            _logger.Error(exception,  $"Error in {nameof(OnCommunicationDataProviderPropertyChanged)}. Message: {exception.Message}");
        }
    }

    private async void OnDeviceInfoProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            // Clients receive the literal "Variables" here, not the project id that
            // OnProjectConfigUpdated sends, so a client can tell a variables change from a project
            // content change.
            if (e.PropertyName == nameof(IDeviceInfoProvider.DeviceVariables))
            {
                _logger.Info("Send signalR ProjectConfigUpdated:Variables");
                await _projectsHubContext.Clients.All.ProjectConfigUpdated("Variables");
            }
        }
        catch (Exception exception) // stop System from killing thread
        {
            _logger.Error(exception,  $"Error in {nameof(OnDeviceInfoProviderPropertyChanged)}. Message: {exception.Message}");
        }
    }

    /// <summary>
    /// The type checks are separate ifs and not else-ifs, so a device that implements several
    /// interfaces gets every matching handler. For example, a device that is both an
    /// IBarcodeScanner and an IRfidReader is wired to both ScanComplete and ReadComplete.
    /// </summary>
    private void OnDevicesLoaded(object sender, EventArgs e)
    {
        foreach (var device in _deviceManager.Devices)
        {
            if (device is IBarcodeScanner barcodeScanner)
            {
                barcodeScanner.ScanComplete += OnBarcodeScannerScanComplete;
            }

            if (device is IRfidReader rfidReader)
            {
                rfidReader.ReadComplete += OnCodeScanComplete;
            }

            if (device is ICardCollector cardCollector)
            {
                cardCollector.CardInserted += OnCardCollectorCardInserted;
            }

            // A page scanner gets three handlers: two relay paper events, and one relays state
            // changes through OnPageScannerPropertyChanged.
            if (device is IPageScanner pageScanner)
            {
                pageScanner.PaperInserted += OnPageScannerPaperInserted;
                pageScanner.PaperRemoved += OnPageScannerPaperRemoved;
                pageScanner.PropertyChanged += OnPageScannerPropertyChanged;
            }

            if (device is IProximitySensor proximitySensor)
            {
                proximitySensor.PropertyChanged += OnProximitySensorPropertyChanged;
            }

            if (device is IPhone phone)
            {
                phone.CallStarted += OnCallStarted;
                phone.CallAnswered += OnCallAnswered;
                phone.CallEnded += OnCallEnded;
            }
        } 
    }

    /// <summary>
    /// Like the page scanner handlers, a failed send is logged rather than escaping this async
    /// void handler.
    /// </summary>
    private async void OnCardCollectorCardInserted(ICardCollector sender, string cardNumber)
    {
        try
        {
            await _cardCollectorHubContext.Clients.All.CardInserted(sender.InstanceName, cardNumber);
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send CardInserted notification. Message: {e.Message}");
        }
    }

    private async void OnPageScannerPaperInserted(IPageScanner sender)
    {
        try
        {
            await _pageScannerHubContext.Clients.All.PaperInserted(sender.InstanceName);
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send PaperInserted notification. Message: {e.Message}");
        }
    }

    private async void OnPageScannerPaperRemoved(IPageScanner sender)
    {
        try
        {
            await _pageScannerHubContext.Clients.All.PaperRemoved(sender.InstanceName);
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send PaperRemoved notification. Message: {e.Message}");
        }
    }

    private async void OnPageScannerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The method returns before the try for any property other than State or StateMessage, so
        // other changes cause no send at all.
        if (e.PropertyName is not (nameof(IPageScanner.State) or nameof(IPageScanner.StateMessage)))
        {
            return;
        }

        try
        {
            // The cast holds because this handler is attached only to IPageScanner instances in
            // OnDevicesLoaded. State is sent as its member-name string produced by GetMemberName.
            var pageScanner = (IPageScanner)sender;
            await _pageScannerHubContext.Clients.All.StateChanged(pageScanner.InstanceName, pageScanner.State.GetMemberName(), pageScanner.StateMessage);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, $"Error send StateChanged notification. Message: {ex.Message}");
        }
    }

    private async void OnProjectConfigUpdated(object sender, ContentUpdatedEventArgs e)
    {
        // Only content of type Project is relayed, and ContentId is sent as a string. Other
        // content types are dropped silently.
        if(e.ContentType == ContentType.Project)
        {
            _logger.Info($"Send signalR ProjectConfigUpdated, projectId: {e.ContentId}");
            await _projectsHubContext.Clients.All.ProjectConfigUpdated(e.ContentId.ToString());
        }
    }

    private async void OnBarcodeScannerScanComplete(IBarcodeScanner sender, BarcodeScanResult result)
    {
        // Failed scans are not broadcast, so clients only ever receive successfully read barcodes.
        if(result.OperationResult.IsSuccessful)
        {
            await _barcodeScannersHubContext.Clients.All.BarcodeScanned(sender.InstanceName,
                result.Barcode);
        }
    }

    private async void OnCodeScanComplete(IRfidReader sender, RfidReadResult result)
    {
        // As with barcodes, only successful RFID reads reach clients, and the payload is just the
        // reader's instance name and the code.
        if(result.OperationResult.IsSuccessful)
        {
            await _rfidReaderHubContext.Clients.All.CodeRead(sender.InstanceName, result.Code);
        }
    }

    private async void OnProximitySensorPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The cast relies on this handler being attached only to IProximitySensor instances. Every
        // property change, whatever its name, resends IsObjectNearbyPresentLastState, so clients
        // may receive the same value more than once.
        var proximitySensor = (IProximitySensor)sender;

        await _proximitySensorsHubContext.Clients.All.ObjectNearbyPresent(proximitySensor.InstanceName, proximitySensor.IsObjectNearbyPresentLastState);
    }

    private async void OnCallStarted(IPhone sender)
    {
        _logger.Trace("Send signalR CallStarted");
        await _phonesHubContext.Clients.All.CallStarted(sender.InstanceName);
    }

    private async void OnCallAnswered(IPhone sender)
    {
        _logger.Trace("Send signalR CallAnswered");
        await _phonesHubContext.Clients.All.CallAnswered(sender.InstanceName);
    }

    private async void OnCallEnded(IPhone sender)
    {
        _logger.Trace("Send signalR CallEnded");
        await _phonesHubContext.Clients.All.CallEnded(sender.InstanceName);
    }

    private async void OnMaskRecognized(object sender, RecognitionEventArgs<Person[]> e)
    {
        // The logged count is the length of e.Result.Data, and the whole Result object is what
        // gets sent to clients.
        _logger.Trace($"Send signalR MaskRecognized. Persons count: {e.Result.Data.Length}");
        await _recognitionHubContext.Clients.All.Recognized(e.Result);
    }
    
    private async void OnRoomIdDeviceVariableChanged()
    {
        try
        {
            _logger.Trace("Room_Id device variable is changed.");
            // A change of the room id is relayed as a meetings update. MeetingsUpdated catches its
            // own send errors, so this catch mainly covers the trace call.
            await MeetingsUpdated();
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error process RoomIdDeviceVariableChanged notification. Message: {e.Message}");
        }
    }

    /// <summary>
    /// No try/catch is used here, so a failed broadcast propagates to the caller that awaits it.
    /// </summary>
    public async Task StationDoorStateChanged(Guid storageId, bool isDoorClosed)
    {
        await _stationHubContext.Clients.All.DoorStateChanged(storageId, isDoorClosed);
    }

    public async Task UserInteraction()
    {
        // When no notifications context has been set, as before SetContexts, this returns without
        // sending anything and without throwing.
        if (_notificationsHubContext == null)
        {
            return;
        }

        await _notificationsHubContext.Clients.All.UserInteraction();
    }

    /// <summary>
    /// Unlike UserInteraction, this has no null check on the context, and send errors reach the
    /// caller.
    /// </summary>
    public async Task PluginLicensesChanged()
    {
        await _notificationsHubContext.Clients.All.PluginLicensesChanged();
    }

    /// <summary>
    /// Failures are logged here instead of being thrown, so callers can await this without handling
    /// exceptions.
    /// </summary>
    public async Task Reconnected()
    {
        try
        {
            _logger.Trace("Send Reconnected notification.");
            await _notificationsHubContext.Clients.All.Reconnected();
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send Reconnected notification. Message: {e.Message}");
        }
    }

    /// <summary>
    /// This is private and its only caller is OnCommunicationDataProviderPropertyChanged, which
    /// runs it when the AccessToken property changes.
    /// </summary>
    private async Task AccessTokenRefreshed()
    {
        try
        {
            _logger.Trace("Send AccessTokenRefreshed notification.");
            await _notificationsHubContext.Clients.All.AccessTokenRefreshed();
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send AccessTokenRefreshed notification. Message: {e.Message}");
        }
    }

    /// <summary>
    /// This is public and also reused by OnRoomIdDeviceVariableChanged. Errors are logged and
    /// swallowed, so callers never see a failed send.
    /// </summary>
    public async Task MeetingsUpdated()
    {
        try
        {
            _logger.Trace("Send MeetingsUpdated notification.");
            await _roomBookingHubContext.Clients.All.MeetingsUpdated();
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send MeetingsUpdated notification. Message: {e.Message}");
        }
    }

    /// <summary>
    /// Failures are logged and not rethrown, in the same way as MeetingsUpdated.
    /// </summary>
    public async Task RoomUpdated()
    {
        try
        {
            _logger.Trace("Send RoomUpdated notification.");
            await _roomBookingHubContext.Clients.All.RoomUpdated();
        }
        catch (Exception e) 
        {
            _logger.Error(e, $"Error send RoomUpdated notification. Message: {e.Message}");
        }
    }
}
