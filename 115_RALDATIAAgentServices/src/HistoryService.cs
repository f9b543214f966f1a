/*
 * Records content play history with the platform and tracks which plays are still open.
 * StartPlaying reports a start when the device is online and stores the record in a map keyed by
 * record id. StopPlaying later closes it, either with a stop call when the start was acknowledged
 * or with one call carrying both the start and end times. Both methods run under the same async
 * lock, so map changes and platform calls are serialized. When DeviceId changes, every open record
 * is stopped and started again, newest first. Each platform call goes through the health service
 * and is labelled with one of the action names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using NLog;

namespace RALDATIA.Agent.Services;

public class HistoryService : IHistoryService
{
    private readonly IDeviceManagementClient _deviceManagementClient;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IHealthService _healthService;
    /// <summary>
    /// Open plays by record id; StartPlaying adds entries and StopPlaying removes them in its
    /// finally block, so a failed close still forgets the record.
    /// </summary>
    private readonly Dictionary<Guid, ContentHistorySendedItem> _curStarted;
    private readonly SemaphoreSlim _sync;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public HistoryService(
        IDeviceManagementClient scheduleManagementClient,
        IDeviceInfoProvider deviceInfoProvider,
        IHealthService healthService)
    {
        _sync = AsyncLock.CreateLockObject();
        _deviceManagementClient = scheduleManagementClient;
        _deviceInfoProvider = deviceInfoProvider;
        _healthService = healthService;
        _curStarted = new Dictionary<Guid, ContentHistorySendedItem>();

        // Any later DeviceId change triggers the stop-and-restart of all open records.
        _deviceInfoProvider.PropertyChanged += OnDeviceInfoProviderPropertyChanged;
    }

    public Guid[] GetCurrentPlayingHistoriesIds() => _curStarted.Keys.ToArray();

    public async Task StartPlaying(Guid recId, Guid? parentRecId, Guid contentId, ContentType contentType,
       ContentPlayType contentPlayType, OrderItemType? orderItemType = null, Guid? orderItemId = null)
    {
        // Nothing is recorded for an empty content id or when history storage is off; child
        // records (parent id set) are recorded only when full PoP logging is on.
        if (contentId == Guid.Empty || !_deviceInfoProvider.StoreHistory ||
            ((parentRecId != null) && !_deviceInfoProvider.StoreFullPoPLogging))
        {
            return;
        }

        // The start time is taken before waiting for the lock, so time spent waiting does not
        // shift the recorded start.
        var dateTime = DateTime.UtcNow;

        await AsyncLock.Lock(_sync, async () =>
        {
            // This stays Guid.Empty in offline mode, and StopPlaying reads that as an
            // unacknowledged start.
            var sentRecId = Guid.Empty;
            if (_deviceInfoProvider.IsApplicationOnlineMode)
                sentRecId = await _healthService.CallPlatformApi(() => _deviceManagementClient.SendStartPlaying(recId, parentRecId,
                    contentId, contentType, contentPlayType, dateTime, orderItemType, orderItemId), SendStartPlayingActionName,Guid.Empty);
            // Dictionary.Add throws if recId is already open, so a record must be stopped before
            // the same id is started again.
            _curStarted.Add(recId, new ContentHistorySendedItem
            {
                RecivedId = sentRecId,
                Id = recId,
                ParentId = parentRecId,
                ContentId = contentId,
                ContentType = contentType,
                ContentPlayType = contentPlayType,
                StartDateTime = dateTime,
                OrderItemType = orderItemType,
                OrderItemId = orderItemId
            });
        });
    }

    public async Task StopPlaying(Guid recId)
    {
        // The end time is likewise captured before the lock is taken.
        var dateTime = DateTime.UtcNow;
        await AsyncLock.Lock(_sync, async () =>
        {
            // Ids that are unknown or already stopped are ignored.
            if(!_curStarted.TryGetValue(recId, out ContentHistorySendedItem? sentItem)) return;
            Debug.Assert(sentItem != null, "sentItem != null");
            try
            {
                if (sentItem.RecivedId != Guid.Empty)
                { //if recived - means that start was successful. so need to send only stop.
                    await _healthService.CallPlatformApi(() => _deviceManagementClient.SendStopPlaying(recId, dateTime), SendStopPlayingActionName, true);
                }
                else
                {
                     //if not recived - means that we need to send ordinal play api.
                     await _healthService.CallPlatformApi(() =>
                     {
                         Debug.Assert(sentItem.Id != null, "sentItem.Id != null");
                         return _deviceManagementClient.SendPlaying(sentItem.Id.Value, sentItem.ParentId, sentItem.ContentId,
                             sentItem.ContentType, sentItem.ContentPlayType,
                             sentItem.StartDateTime, dateTime,
                             sentItem.OrderItemType, sentItem.OrderItemId);
                     }, SendPlayedActionName, true);
                 }
            }
            catch (Exception e)
            {
                // Close failures are logged as warnings and not rethrown.
                _logger.Warn(e, $"Failed to close content history {recId} (end {dateTime:O}).");
            }
            finally
            {
                _curStarted.Remove(recId);
            }
        });
    }

    //clear list of start, and do start again.
    private async void OnDeviceInfoProviderPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a DeviceId change triggers the restart; all other property changes are ignored.
        if (e.PropertyName != nameof(_deviceInfoProvider.DeviceId)) return;
        try
        {
            // The open records are copied under the lock and the lock is then released, because
            // StopPlaying and StartPlaying each take the same lock themselves.
            var records = AsyncLock.Lock(_sync, () => _curStarted.Values.OrderByDescending(i => i.StartDateTime).ToArray());

            foreach (var rec in records)
            {
                Debug.Assert(rec.Id.HasValue, "rec.Id != null");
                await StopPlaying(rec.Id.Value);
                // The restart keeps the record id but uses a new start time, and it rechecks the
                // start conditions, so a record may not reopen if history storage has been turned
                // off meanwhile.
                await StartPlaying(rec.Id.Value, rec.ParentId, rec.ContentId, rec.ContentType, rec.ContentPlayType,
                    rec.OrderItemType, rec.OrderItemId);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error processing device id change.");
        }
    }

    /// <summary>
    /// These names label each platform call passed to the health service.
    /// </summary>
    public static string SendStartPlayingActionName = "Send start playing";
    public static string SendStopPlayingActionName = "Send stop playing";
    public static string SendPlayedActionName = "Send played";
}
