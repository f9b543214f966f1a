/*
 * Buffers device log entries in memory and uploads them to the platform in batches from a
 * background loop. AddLogItem appends under a lock and trims the oldest entries once the buffer
 * passes the configured cap, counting what was dropped. Start launches the loop once; it sends one
 * batch of up to 50 entries every 30 seconds until Shutdown cancels it, after which Shutdown sends
 * one last batch if the loop was started. An async lock keeps sends from overlapping, and when log
 * storing is switched off the buffer is cleared instead of sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;
using RALDATIA.Agent.GalraNoClient.Interfaces;

namespace RALDATIA.Services.Implementations
{
    public class SendLogsService
    {
        /// <summary>
        /// App settings key for the buffer cap; 5000 is used when it is not set.
        /// </summary>
        public const string MaxLogItemsCountKey = "SendLogs.MaxLogItemsCount";

        private const int BatchSize = 50;

        private readonly IDeviceManagementClient _deviceManagementClient;
        private readonly IHealthService _healthService;
        private readonly ICommunicationDataProvider _communicationDataProvider;
        private readonly ISettingsProvider _settingsProvider;
        private readonly List<DeviceLogModel> _logItems = new List<DeviceLogModel>();
        private readonly Lock _lockObject = new Lock();
        private readonly int _maxLogItemsCount;
        /// <summary>
        /// Number of entries trimmed since the last report; ReportDroppedItems reads it and resets
        /// it to zero under the lock.
        /// </summary>
        private int _droppedItemsCount;

        /// <summary>
        /// Keeps the loop's send and Shutdown's final send from running SendLogsImplementation at
        /// the same time.
        /// </summary>
        private readonly SemaphoreSlim _sendLock = AsyncLock.CreateLockObject();

        /// <summary>
        /// Start sets this from 0 to 1 atomically, so a second call returns without launching
        /// another loop.
        /// </summary>
        private int _started;

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public SendLogsService(IDeviceManagementClient deviceManagementClient, IHealthService healthService,
            ICommunicationDataProvider communicationDataProvider, ISettingsProvider settingsProvider, IAppSettingsProvider appSettingsProvider)
        {
            _deviceManagementClient = deviceManagementClient;
            _healthService = healthService;
            _communicationDataProvider = communicationDataProvider;
            _settingsProvider = settingsProvider;
            _maxLogItemsCount = appSettingsProvider.GetValueOrDefault(MaxLogItemsCountKey, 5000);
        }

        public void Start()
        {
            if (Interlocked.CompareExchange(ref _started, 1, 0) != 0)
            {
                return;
            }

            Task.Run(() => SendThread(_cancellationTokenSource.Token));
        }

        public void AddLogItem(LogType logType, string message, DeviceLogEventId? eventId = null)
        {
            using (_lockObject.EnterScope())
            {
                _logItems.Add(new DeviceLogModel
                {
                    LogTime = DateTime.UtcNow,
                    LogType = logType,
                    Message = message,
                    EventId = eventId,
                });

                // Trims from the front, so the newest entries are kept. Example: with a cap of
                // 5000 and 5001 entries, the oldest one is removed and the dropped count grows by
                // 1.
                if (_logItems.Count > _maxLogItemsCount)
                {
                    int itemsToRemove = _logItems.Count - _maxLogItemsCount;
                    _logItems.RemoveRange(0, itemsToRemove);
                    _droppedItemsCount += itemsToRemove;
                }
            }
        }

        public void ClearLogItems()
        {
            using (_lockObject.EnterScope())
            {
                _logItems.Clear();
                _droppedItemsCount = 0;
            }
        }

        public async Task Shutdown()
        {
            // Cancels before the final send so the loop stops. The final send still runs, because
            // SendLogs takes no cancellation token.
            await _cancellationTokenSource.CancelAsync();

            if (_started == 0)
            {
                return;
            }

            await SendLogs();
        }

        private async Task SendThread(CancellationToken cancellationToken)
        {
            // Checks for cancellation before each send; a cancel during the 30-second delay ends
            // the loop through the caught exception.
            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                await SendLogs();

                try
                {
                    await Task.Delay(30000, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        private async Task SendLogs()
        {
            await AsyncLock.Lock(_sendLock, SendLogsImplementation);
        }

        private async Task SendLogsImplementation()
        {
            // With storing switched off, buffered entries and the dropped count are discarded, not
            // kept for later.
            if (!_settingsProvider.StoreLogs)
            {
                ClearLogItems();
                return;
            }

            // An unreachable platform leaves the buffer unchanged for the next cycle.
            if (!_communicationDataProvider.CanCommunicateToPlatform)
            {
                return;
            }

            ReportDroppedItems();

            DeviceLogModel[] itemsToSend = default;

            using (_lockObject.EnterScope())
            {
                if (_logItems.Count > 0)
                {
                    // Copies the oldest 50 entries under the lock, so the network call runs
                    // without holding it.
                    itemsToSend = _logItems.Take(BatchSize).ToArray();
                }
            }

            if (itemsToSend is not null)
            {
                await _healthService.CallPlatformApi(async () => await _deviceManagementClient.SendLogs(itemsToSend), "Send logs");

                // Removes the sent entries by reference once the call returns, so entries added
                // during the send stay in the buffer. Entries AddLogItem already trimmed are
                // simply not found.
                using (_lockObject.EnterScope())
                {
                    foreach (var item in itemsToSend)
                    {
                        _logItems.Remove(item);
                    }
                }
            }
        }

        private void ReportDroppedItems()
        {
            int droppedCount;
            using (_lockObject.EnterScope())
            {
                droppedCount = _droppedItemsCount;
                _droppedItemsCount = 0;
            }

            if (droppedCount > 0)
            {
                _logger.Warn($"Log buffer is full ({_maxLogItemsCount}), dropped {droppedCount} oldest log item(s)");
            }
        }
    }
}
