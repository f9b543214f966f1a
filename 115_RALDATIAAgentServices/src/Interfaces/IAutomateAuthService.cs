/*
 * Contract for automated sign-in inside an embedded browser located by its window handles,
 * reporting whether the sign-in completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.UI.Common;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Services.Interfaces;

public interface IAutomateAuthService
{
    Task<bool> TryAutoLogin(AutomationAuthDto authDto, int hostWindowHandle, int browserWindowHandle, IWindow? parent, Func<bool> canAutomationBeStarted, Func<bool> canAutomationBeEnded, CancellationToken cancellationToken);
}
