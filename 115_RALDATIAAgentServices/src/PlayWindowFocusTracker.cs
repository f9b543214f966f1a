/*
 * Decides when a play window's loss of focus should be reported. Only the change from focused to
 * lost counts as an incident, and its time is queued. A report is due once at least the threshold
 * number of incidents fall within the sliding window, and at most one report is made per
 * still-lost interval. RegisterFocusRestored and ClearPendingFocusLoss reset the lost flag, so the
 * next loss counts as a new incident.
 */
using System;
using System.Collections.Generic;

namespace RALDATIA.Agent.Services;

public sealed class PlayWindowFocusTracker
{
    public const int DefaultIncidentsThreshold = 3;
    public static readonly TimeSpan DefaultIncidentsWindow = TimeSpan.FromMinutes(5);
    public static readonly TimeSpan DefaultStillLostFocusInterval = TimeSpan.FromMinutes(30);

    readonly TimeSpan _incidentsWindow;
    readonly int _incidentsThreshold;
    readonly TimeSpan _stillLostFocusInterval;
    /// <summary>
    /// Incident times, oldest at the front.
    /// </summary>
    readonly Queue<DateTime> _incidents = new Queue<DateTime>();
    /// <summary>
    /// Time of the last report; used to space reports at least the still-lost interval apart.
    /// </summary>
    DateTime? _lastStillLostFocusReport;
    bool _focusLost;

    public PlayWindowFocusTracker()
        : this(DefaultIncidentsWindow, DefaultIncidentsThreshold, DefaultStillLostFocusInterval)
    {
    }

    public PlayWindowFocusTracker(TimeSpan incidentsWindow, int incidentsThreshold, TimeSpan stillLostFocusInterval)
    {
        if (incidentsWindow <= TimeSpan.Zero)
            throw new ArgumentOutOfRangeException(nameof(incidentsWindow));
        if (incidentsThreshold < 1)
            throw new ArgumentOutOfRangeException(nameof(incidentsThreshold));
        if (stillLostFocusInterval <= TimeSpan.Zero)
            throw new ArgumentOutOfRangeException(nameof(stillLostFocusInterval));

        _incidentsWindow = incidentsWindow;
        _incidentsThreshold = incidentsThreshold;
        _stillLostFocusInterval = stillLostFocusInterval;
    }

    /// <returns><c>true</c> when a new incident should be reported.</returns>
    public bool RegisterFocusLost(DateTime utcNow)
    {
        // Repeated loss calls while focus is already lost return false and record nothing.
        bool firstIncident = !_focusLost;
        _focusLost = true;
        if (!firstIncident)
            return false;

        _incidents.Enqueue(utcNow);
        // With the defaults, losses at minutes 0, 2 and 4 make the third call return true; a loss
        // at minute 6 trims minute 0 but still counts three incidents, yet returns false because
        // the last report was under 30 minutes earlier.
        TrimIncidents(utcNow);
        if (_incidents.Count < _incidentsThreshold)
            return false;

        if (_lastStillLostFocusReport.HasValue && utcNow - _lastStillLostFocusReport.Value < _stillLostFocusInterval)
            return false;

        _lastStillLostFocusReport = utcNow;
        return true;
    }

    public bool RegisterFocusRestored()
    {
        if (!_focusLost)
            return false;

        _focusLost = false;
        return true;
    }

    /// <summary>
    /// Unlike RegisterFocusRestored, this gives no signal that focus came back.
    /// </summary>
    public void ClearPendingFocusLoss()
    {
        _focusLost = false;
    }

    void TrimIncidents(DateTime utcNow)
    {
        // The comparison is strict, so an incident exactly one window old is still counted.
        while (_incidents.Count > 0 && utcNow - _incidents.Peek() > _incidentsWindow)
            _incidents.Dequeue();
    }
}
