using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using NLog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Provides a manager for licenses of a device application.<br />
/// Also processes notifications on plugin license expiration.
/// </summary>
public class PluginLicenseService : IPluginLicenseService, IDisposable
{
    #region Fields
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly INotificationManager _notificationManager;

    private readonly TimeSpan _defaultExpCheckPeriod = TimeSpan.FromDays(30);

    private DateTime? _expCheckStarted;

    private Timer _timer;

    private readonly object _pluginLicensesSync = new();
    private PluginLicense[] _pluginLicenses;
    #endregion

    #region .ctor

    /// <summary>
    /// Application service
    /// </summary>
    public PluginLicenseService(IDeviceInfoProvider deviceInfoProvider, INotificationManager notificationManager)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _notificationManager = notificationManager;
    }
    #endregion

    #region Interface - IPluginLicense
    /// <inheritdoc/>
    public void Initialize()
    {
        // Keeps only licences that expire after now, ordered by Id so later lists can be compared
        // element by element in RefreshPluginsLicenses.
        _pluginLicenses = GetActivePluginLisences();

        // Start process license expiration only when there are valid licenses
        StartProcessLicenseExpiration();
        _deviceInfoProvider.PropertyChanged += DeviceInfoProvider_PropertyChanged;

        _logger.Info("Service is initialized.");
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Returns the earliest expiration at or after fromDate, or null when the list is null or holds
    /// nothing that late.
    /// </summary>
    private DateTime? FindFirstLicenseExpirationDate(DateTime fromDate)
    {
        lock (_pluginLicensesSync)
        {
            return _pluginLicenses?.Where(x => x.ExpirationDate >= fromDate).OrderBy(x => x.ExpirationDate).FirstOrDefault()?.ExpirationDate;
        }
    }

    private bool HasExpiredLicenses(DateTime fromDate, DateTime toDate)
    {
        lock (_pluginLicensesSync)
        {
            // Both ends are inclusive; a null list counts as having no expired licences.
            return _pluginLicenses?.Any(x => x.ExpirationDate >= fromDate && x.ExpirationDate <= toDate) == true;
        }
    }

    private void DeviceInfoProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a change of PluginsLicenses triggers a refresh; other property changes are ignored.
        if (e.PropertyName.Equals(nameof(DeviceInfoProvider.PluginsLicenses)))
        {
            if (RefreshPluginsLicenses())
            {
                _logger.Info("List of plugin licenses are changed.");
                
                NotifyPluginLicensesChanged();
                // The notification is sent before the timer is rescheduled, and
                // NotifyPluginLicensesChanged returns at its first await without waiting for the
                // send.
                UpdateProcessLicenseExpiration();
            }
        }
    }

    private PluginLicense[] GetActivePluginLisences()
    {
        var now = DateTime.Now;

        // Strictly later than now: a licence expiring exactly now is already treated as inactive.
        // Returns null when the provider returns null.
        return _deviceInfoProvider.GetPluginsLicenses()?.Where(x => x.ExpirationDate > now).OrderBy(x => x.Id).ToArray();
    }

    private bool RefreshPluginsLicenses()
    {
        lock (_pluginLicensesSync)
        {
            var pluginLicenses = GetActivePluginLisences();
            
            // The first load always counts as a change. Because both arrays are sorted by Id, a
            // plain sequence comparison is enough; this relies on PluginLicense equality.
            if (_pluginLicenses == null || !pluginLicenses.AsSpan().SequenceEqual(_pluginLicenses))
            {
                _pluginLicenses = pluginLicenses;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes expired plugin licenses from precalculated valid licenses.<br />
    /// This could be needed after process of notifications about license expiration to make sure that
    /// none of expired licenses are sent as actual.
    /// </summary>
    /// <remarks>
    /// Remove is needed because of timer based expiration validation:
    /// validation can be started with delay and be received some time later than actual expiration.<br />
    /// This kind of validation can be fixed by changing functionality to check every time - is it time to
    /// handle expired licenses?.<br />
    /// Simpler change is to remove expired licenses after notification processing; this approach is simpler and
    /// more expensive less to update.
    /// </remarks>
    private void CleanUpExpiredPluginLisences()
    {
        var now = DateTime.Now;

        lock (_pluginLicensesSync)
        {
            // Throws if the list is still null, so it is only reached after a list has been
            // loaded.
            _pluginLicenses = _pluginLicenses.Where(x => x.ExpirationDate > now).OrderBy(x => x.Id).ToArray();
        }
    }
    #endregion

    #region License expiration processing
    private void StartProcessLicenseExpiration()
    {
        var now = DateTime.Now;
        // Starting from now means a licence that expired before startup is never scheduled, and
        // Initialize has already filtered those out anyway.
        var firstExpDate = FindFirstLicenseExpirationDate(now);

        if (firstExpDate is null)
        {
            // There is no valid licenses, do not do any expiration processing
            return;
        }

        StartProcessLicenseExpiration(firstExpDate.Value, now);
    }

    private void StartProcessLicenseExpiration(DateTime expDate, DateTime startedDate)
    {
        var checkPeriod = CalcCheckPeriod(expDate);

        // A zero period makes the timer fire once, so every further check has to be rescheduled
        // through Change.
        _timer = new Timer(ProcessLicenseExpiration, null, checkPeriod, TimeSpan.Zero);
        // Remembers when the wait began so the handler can detect licences that expired at any
        // point during that wait.
        _expCheckStarted = startedDate;

        _logger.Info("Process of plugin license expiration is started.");
    }

    private void ProcessLicenseExpiration(object state)
    {
        _logger.Info("Plugin license expiration handler is started.");

        // Throws if the timer fires while _expCheckStarted is null, for example after
        // StopProcessLicenseExpiration has cleared it.
        var fromDate = _expCheckStarted.Value;

        // Cleared before the update so that UpdateProcessLicenseExpiration starts from now instead
        // of from the old start.
        _expCheckStarted = null;

        // Stop processing of license expiration
        // Expired licenses should be filtered out
        UpdateProcessLicenseExpiration();

        // Notification is sent only if some licence expired between the start of the wait and now.
        // A wait capped at 30 days can end with nothing expired.
        if (HasExpiredLicenses(fromDate, DateTime.Now))
        {
            NotifyPluginLicensesChanged();
        }

        // Cleanup license list from expired licenses before stop license expiration due empty list
        CleanUpExpiredPluginLisences();
        _logger.Info("Plugin license expiration handler is finished.");
    }

    private void StopProcessLicenseExpiration()
    {
        // A due time of -1 disables the timer without disposing it, so a later update can restart
        // it with Change.
        _timer?.Change(-1, 0);
        _expCheckStarted = null;

        _logger.Info("Process of plugin license expiration is stopped.");
    }

    private void UpdateProcessLicenseExpiration()
    {
        // While a wait is running, the search starts from the original start time so that expiries
        // already passed are not skipped.
        var fromDate = _expCheckStarted ?? DateTime.Now;
        var firstExpDate = FindFirstLicenseExpirationDate(fromDate);

        if (firstExpDate is null)
        {
            // There is no valid licenses, stop license expiration processing
            StopProcessLicenseExpiration();

            return;
        }

        UpdateProcessLicenseExpiration(firstExpDate.Value, fromDate);
    }

    private void UpdateProcessLicenseExpiration(DateTime newExpDate, DateTime startedDate)
    {
        // The timer is only created when a first expiry exists, so a list that was empty at
        // startup reaches this branch.
        if (_timer == null)
        {
            // The time is created latter, call start
            // Start process license expiration only when there are valid licenses
            StartProcessLicenseExpiration(newExpDate, startedDate);
            
            return;
        }

        var checkPeriod = CalcCheckPeriod(newExpDate);

        _timer.Change(checkPeriod, TimeSpan.Zero);
        _expCheckStarted = startedDate;

        _logger.Info("Process of plugin license expiration is updated.");
    }

    /// <summary>
    /// Calculate period between first license expiration and now
    /// </summary>
    /// <param name="expDate">The first license expiration date</param>
    /// <returns>
    /// <see cref="TimeSpan.Zero"/> if <paramref name="expDate"/> is in past<br />
    /// <see cref="_defaultExpCheckPeriod"/> if difference between <paramref name="expDate"/> and now is greater then <see cref="_defaultExpCheckPeriod"/><br />
    /// Difference between <paramref name="expDate"/> and now in another cases
    /// </returns>
    private TimeSpan CalcCheckPeriod(DateTime expDate)
    {
        // Example: an expiry 45 days away gives 30 days, after which the timer re-evaluates; an
        // expiry 2 hours ago gives zero, so it fires immediately.
        var checkPeriod = expDate - DateTime.Now;

        // The 30-day cap keeps the due time well below the Timer maximum of about 49.7 days.
        if (checkPeriod > _defaultExpCheckPeriod)
        {
            return _defaultExpCheckPeriod;
        }

        if (checkPeriod < TimeSpan.Zero)
        {
            return TimeSpan.Zero;
        }

        return checkPeriod;
    }
    #endregion

    #region Notifications
    /// <summary>
    /// This is async void, so callers cannot await it; all exceptions are caught here so that none
    /// escape onto the thread pool.
    /// </summary>
    private async void NotifyPluginLicensesChanged()
    {
        try
        {
            await _notificationManager.PluginLicensesChanged();
            _logger.Info("PluginLicensesChanged notification is sent.");
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error send PluginLicensesChanged notification. Message: {e.Message}");
        }
    }
    #endregion

    public void Dispose()
    {
        _timer?.Dispose();
    }
}
