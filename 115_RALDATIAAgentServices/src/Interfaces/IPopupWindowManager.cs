/*
 * Contract for popup windows: an inactivity prompt that returns a close action, a player-window
 * setter, and a loading window whose handle the caller disposes.
 */
using System;
using System.Threading;
using RALDATIA.UI.Common;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Services.Interfaces;

public interface IPopupWindowManager
{
    CloseAction ShowUserInactivityWindow(ShowUserInactivityWindowDto data, CancellationToken cancellationToken);
    void SetPlayerWindow(IWindow window);
    IDisposable ShowLoadingWindow(IWindow? parentWindow);
}
