/*
 * Drives an Evolis card printer as a card collector that takes cards in, rejects them into a
 * reject tray and ejects them on request. Initialization configures the wrapped device and checks
 * the connection. Periodic checks turn the printer state into a collector status. Enable and
 * disable switch the input tray. Each operation opens its own connection scope. Enable, disable,
 * reposition, take-in and take-out run under one shared semaphore. The status check and the
 * card-presence check do not take it, so take-in can call the presence check while already holding
 * it. Take-in records a timestamp, and disable waits until 500 ms have passed since then.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Integrations.Evolis;

namespace RALDATIA.CardCollector.EvolisCardCollector;

public class EvolisCardCollector : CardCollectorDevice<Options>
{
    private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    private readonly EvolisDevice _evolisDevice = new(NLog.LogManager.GetCurrentClassLogger());

    /// <summary>
    /// Starting at MinValue makes the first elapsed-time check far larger than the delay, so a
    /// disable before any take-in does not wait.
    /// </summary>
    private DateTime _lastOperation = DateTime.MinValue;

    /// <summary>
    /// Serializes the locked operations so tray changes and card moves from different calls do not
    /// interleave on the device.
    /// </summary>
    private readonly SemaphoreSlim _lock = AsyncLock.CreateLockObject();

    /// <summary>
    /// Holds Options.DefaultTray as captured at enable. Disable restores it unless it equals
    /// InputTray.Disabled.
    /// </summary>
    private Evolis.InputTray _inputTrayBeforeEnable;

    private const int DelayBetweenOperationsMs = 500;

    public EvolisCardCollector(IDeviceManager deviceManager)
        : base(deviceManager)
    {
    }

    public override string ManufacturerName => "Evolis";

    public override string ModelName => "Generic";

    /// <summary>
    /// Configure must run before CheckConnection so the connection check uses the current Options.
    /// </summary>
    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Установка параметров
        _evolisDevice.Configure(Options);

        DeviceOperationResult connection;

        using (var scope = CreateConnectionScope())
        {
            connection = _evolisDevice.CheckConnection(scope);
        }

        // On a failed connection the status becomes DeviceAbsent and base initialization is
        // skipped entirely.
        if (!connection.IsSuccessful)
        {
            ReportStatus(CardCollectorStatus.DeviceAbsent, connection.Message);

            return connection;
        }

        return await base.InitializeImplementation();
    }

    /// <summary>
    /// The base release runs first, and the port is closed afterwards. The base result is returned
    /// even though Close has run.
    /// </summary>
    public override async Task<DeviceOperationResult> Release()
    {
        var result = await base.Release();

        // Закрытие порта
        _evolisDevice.Close();

        return result;
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        // Uses the device's own lock timeout. If the scope cannot be acquired in time, the check
        // returns success with the scope message, so a busy connection is not treated as a failed
        // check.
        using var scope = CreateConnectionScope(_evolisDevice.CheckLockTimeoutMs);

        if (scope.Status == ConnectionScopeStatus.Timeout)
        {
            return Task.FromResult(new DeviceOperationResult(true, scope.Message));
        }

        var state = _evolisDevice.GetPrinterState(scope);

        // An unreachable printer reports DeviceAbsent and fails. A reachable one succeeds and
        // reports Ready or Error depending on state.Ready.
        if (!state.Reachable)
        {
            ReportStatus(CardCollectorStatus.DeviceAbsent, state.Message);

            return Task.FromResult(new DeviceOperationResult(false, state.Message));
        }

        ReportStatus(state.Ready ? CardCollectorStatus.Ready : CardCollectorStatus.Error, state.Message);

        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override async Task<DeviceOperationResult> EnableImplementation()
    {
        return await AsyncLock.Lock(_lock, async () =>
            {
                using var scope = CreateConnectionScope();

                if (!scope.IsOpen)
                {
                    return scope.Failure();
                }

                // Stores the tray to restore on disable, then switches the printer to the working
                // input tray from Options.
                _inputTrayBeforeEnable = (Evolis.InputTray)Options.DefaultTray;
                await _evolisDevice.SetInputTrayAsync(scope, (Evolis.InputTray)Options.InputTray);
                return new DeviceOperationResult(true);
            }, _logger);
    }

    protected override async Task<DeviceOperationResult> DisableImplementation()
    {
        return await AsyncLock.Lock(_lock, async () =>
            {
                // Runs before opening the scope, so a disable issued right after a take-in is held
                // back until the 500 ms gap has passed.
                await WaitAfterLastOperation();
                using var scope = CreateConnectionScope();

                if (!scope.IsOpen)
                {
                    return scope.Failure();
                }

                if (_inputTrayBeforeEnable != Evolis.InputTray.Disabled)
                {
                    await _evolisDevice.SetInputTrayAsync(scope, _inputTrayBeforeEnable);
                }

                return new DeviceOperationResult(true);
            }, _logger);
    }

    protected override async Task<DeviceOperationResult> RepositionCard()
    {
        ThrowIfNotInitialized();
        return await AsyncLock.Lock(_lock, async () =>
            {
                using var scope = CreateConnectionScope();
                if (!scope.IsOpen)
                {
                    return scope.Failure();
                }

                // Reapplies the working input tray before moving the card. A failed move to the
                // contactless position is logged and returned as an unsuccessful result.
                await _evolisDevice.SetInputTrayAsync(scope, (Evolis.InputTray)Options.InputTray);

                var result = scope.Connection.SetCardPos(Evolis.CardPos.CONTACTLESS);
                if (!result)
                {
                    _logger.Warn($"Error set card position to 'CONTACTLESS'. Return code: {scope.ReportFailure()}.");
                }

                return new DeviceOperationResult(result);
            }, _logger);
    }

    /// <summary>
    /// Takes no lock because TakeCardInImplementation calls it while already holding _lock. The
    /// result's data is the presence flag, and the call succeeds whenever the status could be read.
    /// </summary>
    protected override Task<DeviceOperationResult<bool>> IsCardPresent()
    {
        ThrowIfNotInitialized();

        using var scope = CreateConnectionScope();
        Evolis.Status status = default;

        if (!scope.IsOpen)
        {
            return Task.FromResult(scope.Failure<bool>());
        }

        if (!scope.Connection.GetStatus(ref status))
        {
            return Task.FromResult(
                new DeviceOperationResult<bool>(false, "Error get device status. Error: " + scope.ReportFailure()));
        }

        // Any one of these five card flags counts as a card being present.
        bool inCard = status.IsOn(Evolis.Status.Flag.CARD_IN_BEZEL) || status.IsOn(Evolis.Status.Flag.CARD_SETTINGS) ||
                      status.IsOn(Evolis.Status.Flag.CARD_SIDE_LEFT) || status.IsOn(Evolis.Status.Flag.CARD_SIDE_RIGHT) ||
                      status.IsOn(Evolis.Status.Flag.CARD_PULLED_INTO_PRINTER);

        return Task.FromResult(new DeviceOperationResult<bool>(inCard, true));
    }

    protected override async Task<DeviceOperationResult> TakeCardOutImplementation()
    {
        ThrowIfNotInitialized();
        return await AsyncLock.Lock(_lock, async () =>
        {
            Evolis.Status status = default;
            using var scope = CreateConnectionScope();

            if (!scope.IsOpen)
            {
                return scope.Failure();
            }

            // If the status cannot be read, the bezel check is skipped and the eject still
            // proceeds.
            if (scope.Connection.GetStatus(ref status))
            {
                bool isCardInBezel = status.IsOn(Evolis.Status.Flag.CARD_IN_BEZEL);

                if (isCardInBezel)
                {
                    // A card sitting in the bezel switches the input tray to FRONT_BIN before the
                    // output tray is set.
                    await _evolisDevice.SetInputTrayAsync(scope, Evolis.InputTray.FRONT_BIN);
                }
            }

            await _evolisDevice.SetOutputTrayAsync(scope, (Evolis.OutputTray)Options.OutputTray);

            _logger.Info("Take card OUT.");
            // Permits operating while a card is in the bezel before ejecting. A failed eject is
            // logged with the failure code and returned as unsuccessful.
            scope.Connection.SetBezelBehavior(Evolis.BezelBehavior.ALLOW_OPERATING_WHILE_CARD_IN_BEZEL);
            var result = scope.Connection.EjectCard();

            if (!result)
            {
                _logger.Warn($"Error eject card. Return code: {scope.ReportFailure()}.");
            }

            return new DeviceOperationResult(result);
        }, _logger);
    }

    protected override async Task<DeviceOperationResult> TakeCardInImplementation()
    {
        ThrowIfNotInitialized();
        return await AsyncLock.Lock(_lock, async () =>
            {
                // A failed presence check returns its message. A missing card returns WrongState,
                // and in that case no scope is opened and no tray is changed.
                var cardPresent = await IsCardPresent();
                if (!cardPresent.IsSuccessful)
                {
                    string failReadingMessage = "Take card IN error. Error check card present: '" + cardPresent.Message + "'.";
                    _logger.Warn(failReadingMessage);
                    return new DeviceOperationResult(false, failReadingMessage);
                }

                if (!cardPresent.Data)
                {
                    string noCardMessage = "Take card IN error. Card not present.";
                    _logger.Warn(noCardMessage);
                    return new DeviceOperationResult(false, noCardMessage, DeviceOperationFailReason.WrongState);
                }

                using var scope = CreateConnectionScope();
                if (!scope.IsOpen)
                {
                    return scope.Failure();
                }

                // The optional erase print runs before the error tray is set and the card is
                // rejected.
                if (Options.EraseCardImage)
                {
                    EraseCardImage(scope.Connection);
                }

                await _evolisDevice.SetErrorTrayAsync(scope, (Evolis.OutputTray)Options.RejectTray);
                var result = scope.Connection.RejectCard();

                if (!result)
                {
                    _logger.Warn($"Error reject card. Return code: {scope.ReportFailure()}.");
                }

                // Ждем после операции
                _lastOperation = DateTime.UtcNow;

                return new DeviceOperationResult(result);
            }, _logger);
    }

    /// <summary>
    /// Prints erase.bmp on the front face in a rewritable session with auto-eject off, so the card
    /// stays in the printer for the reject that follows. Failures are only logged and do not change
    /// the take-in result.
    /// </summary>
    private void EraseCardImage(Evolis.Connection connection)
    {
        var session = new Evolis.PrintSession(ref connection, Evolis.RwCardType.RwEmbossing);
        session.SetAutoEject(false);
        session.SetSetting(Evolis.SettingsKey.CustomOrderId, "FLOYD");

        string erasePath = "erase.bmp";

        if (!session.SetImage(Evolis.CardFace.FrontCard, erasePath))
        {
            _logger.Warn($"Error set erase image.");
            return;
        }

        var result = session.Print();

        if (result != Evolis.ReturnCode.E_OK)
        {
            _logger.Warn($"Error print erase image. Return code: {result}");
        }
    }

    /// <summary>
    /// The collector is usable only while no device of the Dispenser class is Active. Dispensers in
    /// any other state, and all other device classes, do not block it.
    /// </summary>
    protected override bool CanUseDevice()
    {
        return DeviceManager.Devices.All(x =>
            x.FunctionalClass != DeviceFunctionalClass.Dispenser ||
            x.State != DeviceState.Active);
    }

    private async Task WaitAfterLastOperation()
    {
        // For example, if the last take-in was 200 ms ago, the delay is 500 - 200 = 300 ms. At 500
        // ms or more, no wait happens.
        double sinceLastOperation = (DateTime.UtcNow - _lastOperation).TotalMilliseconds;
        if (sinceLastOperation < DelayBetweenOperationsMs)
        {
            var delay = DelayBetweenOperationsMs - sinceLastOperation;
            _logger.Trace($"Wait {delay} ms after last operation.");
            await Task.Delay((int)delay);
        }
    }

    /// <summary>
    /// CallerMemberName passes the calling method's name as the operation label. Without a timeout,
    /// the device's default overload is used.
    /// </summary>
    private ConnectionScope CreateConnectionScope(
        int? lockTimeoutMs = null,
        [System.Runtime.CompilerServices.CallerMemberName]
        string operation = null)
    {
        return lockTimeoutMs.HasValue
            ? _evolisDevice.CreateConnectionScope(lockTimeoutMs.Value, operation)
            : _evolisDevice.CreateConnectionScope(operation);
    }
}
