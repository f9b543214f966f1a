/*
 * Drives an Evolis card printer as a card dispenser. It sets up the device, ejects cards to the
 * user, moves cards to the contactless position, rejects retained cards, reports mapped status and
 * prints a front-face image. Each operation opens a connection scope through the shared
 * EvolisDevice helper and disposes it before returning. Most operations return the scope's failure
 * when it is not open. Hardware errors are mostly logged and turned into unsuccessful results
 * rather than thrown. LastStatus becomes Offline when the connection check fails or the printer is
 * unreachable.
 */
namespace RALDATIA.CardDispenser.EvolisCardDispenser;

using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Common.Devices;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evolis;
using RALDATIA.Integrations.Evolis;
using NLog;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using OperationResult =
    System.ValueTuple<RALDATIA.Devices.Shared.CardDispenserStatus,
        RALDATIA.Devices.Shared.CardDispenserCardStatus>;

/// <summary>
/// Adapts the generic card dispenser base to Evolis hardware. Tray numbers in Options are cast
/// directly to the Evolis InputTray and OutputTray enums, so their values must match those enums.
/// </summary>
public class EvolisCardDispenser : CardDispenserDevice<Options>
{
    private readonly Logger _logger =
        LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The helper owns configuration, connection scopes and printer-state queries. It is built with
    /// the same class logger, so its messages appear under this class's logger name.
    /// </summary>
    private readonly EvolisDevice _evolisDevice =
        new(LogManager.GetCurrentClassLogger());

    public override string ManufacturerName => "Evolis";

    public override string ModelName => "Generic";

    protected override bool CanPrintImage() => true;

    /// <summary>
    /// A printable image must be exactly 1016 wide by 648 high. PrintImage rejects any other size
    /// before it opens a connection.
    /// </summary>
    private const int ImageHeight = 648;
    private const int ImageWidth = 1016;

    public EvolisCardDispenser(IDeviceManager deviceManager)
        : base(deviceManager)
    {
    }

    /// <summary>
    /// Configure runs first so that CheckConnection and the tray setting use the current Options.
    /// </summary>
    protected override async Task<DeviceOperationResult>
        InitializeImplementation()
    {
        _evolisDevice.Configure(Options);

        DeviceOperationResult checkConnectionResult;

        // The scope is disposed before base initialization runs, so the base logic does not run
        // while this connection is held.
        using (var connectionScope = CreateConnectionScope())
        {
            checkConnectionResult =
                _evolisDevice.CheckConnection(connectionScope);

            // The input tray is only set after a successful connection check. If the check fails,
            // the tray step is skipped and the method returns early with Offline.
            if (checkConnectionResult.IsSuccessful)
            {
                await _evolisDevice.SetInputTrayAsync(
                    connectionScope, (InputTray)Options.InputTray);
            }
        }

        if (!checkConnectionResult.IsSuccessful)
        {
            LastStatus = CardDispenserStatus.Offline;

            return checkConnectionResult;
        }

        // Base initialization only runs after the device has answered the connection check.
        return await base.InitializeImplementation();
    }

    public override async Task<DeviceOperationResult> Release()
    {
        // The base release finishes before the Evolis connection is closed. The base result is
        // returned whatever happens during Close.
        var result = await base.Release();
        _evolisDevice.Close();

        return result;
    }

    /// <summary>
    /// Ejects the card through the configured output tray. Its success depends only on EjectCard,
    /// because failures in the bezel setup are only logged.
    /// </summary>
    protected override async Task<DeviceOperationResult> TakeCardOutImplementation()
    {
        ThrowIfNotInitialized();

        using var connectionScope = CreateConnectionScope();

        if (!connectionScope.IsOpen)
        {
            return connectionScope.Failure();
        }

        await _evolisDevice.SetOutputTrayAsync(connectionScope, (OutputTray)Options.OutputTray);

        _logger.Info("Take card OUT.");

        // When enabled, the bezel is set to do nothing with a delay of 5. Either call may fail
        // without stopping the eject.
        if (Options.ControlBezelBehavior)
        {
            var setBezelBehaviorResult = connectionScope.Connection
                .SetBezelBehavior(BezelBehavior.Donothing);

            if (!setBezelBehaviorResult)
            {
                _logger.Warn($"Error set bezel behaviour to 'DONOTHING'. " +
                             $"Return code: {connectionScope.ReportFailure()}.");
            }

            setBezelBehaviorResult = connectionScope.Connection
                .SetBezelDelay(5);

            if (!setBezelBehaviorResult)
            {
                _logger.Warn(
                    $"Error set bezel delay. Last error: {connectionScope.ReportFailure()}");
            }
        }

        var resultEject = connectionScope.Connection.EjectCard();

        if (!resultEject)
        {
            _logger.Warn($"Error eject card. Return code: {connectionScope.ReportFailure()}.");
        }

        return new(resultEject);
    }

    /// <summary>
    /// Brings the card from the configured input tray to the contactless reading position. The
    /// result reflects only SetCardPos.
    /// </summary>
    protected override async Task<DeviceOperationResult> RepositionCardToRead()
    {
        ThrowIfNotInitialized();

        using var connectionScope = CreateConnectionScope();

        if (!connectionScope.IsOpen)
        {
            return connectionScope.Failure();
        }

        await _evolisDevice.SetInputTrayAsync(
            connectionScope, (InputTray)Options.InputTray);

        var cardPosResult =
            connectionScope.Connection.SetCardPos(CardPos.Contactless);

        if (!cardPosResult)
        {
            _logger.Warn($"Error set card position to 'CONTACTLESS'. " +
                         $"Return code: {connectionScope.ReportFailure()}.");
        }

        return new(cardPosResult);
    }

    /// <summary>
    /// Runs synchronously and wraps each result in a completed Task. The status comes from three
    /// sources in order: scope state, then printer reachability and readiness, then the flag word.
    /// </summary>
    protected override Task<DeviceOperationResult<OperationResult>>
        CheckDeviceStateImplementation()
    {
        ThrowIfNotInitialized();

        using var connectionScope = CreateConnectionScope();

        if (!connectionScope.IsOpen)
        {
            // A scope that is merely not open, for example because it could not get the lock,
            // leaves LastStatus alone. Only a Disconnected scope marks the device Offline.
            if (connectionScope.Status == ConnectionScopeStatus.Disconnected)
            {
                LastStatus = CardDispenserStatus.Offline;
            }

            return Task.FromResult(connectionScope.Failure<OperationResult>());
        }

        var printerState =
            _evolisDevice.GetPrinterState(connectionScope);

        if (!printerState.Reachable)
        {
            LastStatus = CardDispenserStatus.Offline;

            return Task.FromResult(
                new DeviceOperationResult<OperationResult>(
                    false, printerState.Message));
        }

        Status status = default;
        var result = connectionScope.Connection.GetStatus(ref status);

        if (!result)
        {
            return Task.FromResult(
                new DeviceOperationResult<OperationResult>(false,
                    $"Error get device status. Error: " +
                    $"{connectionScope.ReportFailure()}"));
        }

        // A reachable but not ready printer reports Busy whatever its flags say. The card position
        // is still mapped from the flags.
        var cardDispenserStatus =
            printerState.Ready ? MapStatus(status) : CardDispenserStatus.Busy;

        var resultStatus = new OperationResult(
            cardDispenserStatus, MapCardPosition(status));

        return Task.FromResult(
            new DeviceOperationResult<OperationResult>(resultStatus));
    }

    /// <summary>
    /// Flags are checked in priority order and the first match wins. For example, ReaderError and
    /// HopDetect set together yield RejectBinFull. When no listed flag is set, the result is Ok.
    /// </summary>
    private CardDispenserStatus MapStatus(Status status)
    {
        if (status.IsOn(Status.Flag.IsCeject) || status.IsOn(Status.Flag.HoppError))
        {
            return CardDispenserStatus.CassetteIsEmpty;
        }

        if (status.IsOn(Status.Flag.ReaderError))
        {
            return CardDispenserStatus.RejectBinFull;
        }

        if (status.IsOn(Status.Flag.CartjamError))
        {
            return CardDispenserStatus.CardDispenserJamIn;
        }

        if (status.IsOn(Status.Flag.HperrError))
        {
            return CardDispenserStatus.CardDispenserJamOut;
        }

        if (status.IsOn(Status.Flag.HopDetect))
        {
            return CardDispenserStatus.CassetteLimitedSupply;
        }

        return CardDispenserStatus.Ok;
    }

    /// <summary>
    /// The first matching flag wins here too: AtReader before IsEjected before AtPrinter. With none
    /// of them set, the result is Unknown.
    /// </summary>
    private CardDispenserCardStatus MapCardPosition(Status status)
    {
        if (status.IsOn(Status.Flag.AtReader))
        {
            return CardDispenserCardStatus.AtInsertPosition;
        }

        if (status.IsOn(Status.Flag.IsEjected))
        {
            return CardDispenserCardStatus.Ejected;
        }

        if (status.IsOn(Status.Flag.AtPrinter))
        {
            return CardDispenserCardStatus.InMechanism;
        }

        return CardDispenserCardStatus.Unknown;
    }

    /// <summary>
    /// Retains the card by rejecting it into the configured reject tray, which is used as both the
    /// error tray and the output tray.
    /// </summary>
    public override async Task<DeviceOperationResult> TakeCardInImplementation()
    {
        ThrowIfNotInitialized();

        DeviceOperationResult result;

        using (var connectionScope = CreateConnectionScope())
        {
            if (!connectionScope.IsOpen)
            {
                return connectionScope.Failure();
            }

            await _evolisDevice.SetErrorTrayAsync(connectionScope, (OutputTray)Options.RejectTray);
            await _evolisDevice.SetOutputTrayAsync(connectionScope, (OutputTray)Options.RejectTray);

            // Decides whether the card is sitting at the eject side, so it can be pulled back
            // before the reject. The device state is checked first and the status flags serve as a
            // fallback.
            bool cardOnEject = false;

            if (!connectionScope.Connection.GetState(out State state))
            {
                _logger.Warn($"Error get state. Return code: {connectionScope.ReportFailure()}.");
            }
            else
            {
                // Only a minor state equal to MinorEjectEmpty counts here. Any other minor state
                // falls through to the Ejected flag check.
                cardOnEject = state.GetMinorState() == global::Evolis.State.MinorState.MinorEjectEmpty;
            }

            if (!cardOnEject)
            {
                Status status = default;

                if (!connectionScope.Connection.GetStatus(ref status))
                {
                    _logger.Warn($"Error get status. Return code: {connectionScope.ReportFailure()}.");
                }
                else
                {
                    cardOnEject = status.IsOn(Status.Flag.Ejected);
                }
            }

            // Moving to Insertback happens only for a card found at eject. If it fails, the
            // failure is logged and the reject is still tried.
            if (cardOnEject && !connectionScope.Connection.SetCardPos(CardPos.Insertback))
            {
                _logger.Warn($"Error SetCardPos to 'INSERTBACK'. Return code: {connectionScope.ReportFailure()}.");
            }

            var rejected = connectionScope.Connection.RejectCard();

            if (!rejected)
            {
                _logger.Warn($"Error reject card. Return code: {connectionScope.ReportFailure()}.");
            }

            // The returned result reflects only RejectCard. The base take-in below runs after the
            // scope is disposed, and its result is discarded.
            result = new DeviceOperationResult(rejected);
        }

        await base.TakeCardInImplementation();

        return result;
    }

    /// <summary>
    /// The dispenser counts as usable unless some card reader device is InternallyUnusable. With no
    /// card readers registered, All returns true.
    /// </summary>
    protected override bool CanUseDevice()
    {
        return DeviceManager.Devices.All(x => x.FunctionalClass != DeviceFunctionalClass.CardReader
            || x.State != DeviceState.InternallyUnusable);
    }

    /// <summary>
    /// Unlike the other operations, this does not call ThrowIfNotInitialized. The image is decoded
    /// and checked for size before any connection is opened.
    /// </summary>
    protected override Task<DeviceOperationResult>
        PrintImage(byte[] image)
    {
        using (var ms = new MemoryStream(image))
        {
            using (var img = Image.FromStream(ms))
            {
                var imageSize = img.Size;

                if (imageSize is not { Height: ImageHeight, Width: ImageWidth })
                {
                    return Task.FromResult(
                        new DeviceOperationResult(
                            false, $"Image size is {imageSize.Width}x{imageSize.Height}. " +
                                   $"Must be {ImageWidth}x{ImageHeight}."));
                }

                // The decoded image is re-encoded as a 24-bit BMP, and those bytes replace the
                // caller's bytes in the session.
                image = ImageToBmpByteArray(img);
            }
        }

        // Printing uses the configured print lock timeout instead of the helper's default lock
        // wait.
        using var connectionScope = CreateConnectionScope(Options.PrintLockTimeoutMs);

        if (!connectionScope.IsOpen)
        {
            return Task.FromResult(connectionScope.Failure());
        }

        var connection = connectionScope.Connection;
        var session = new PrintSession(ref connection);
        // Auto eject is turned off so the card stays in the device after printing. The later eject
        // or reject operations decide where it goes.
        session.SetAutoEject(false);
        // Sets the company id list setting to a fixed value for this print session.
        session.SetSetting(SettingsKey.CompanyIdList, "RALVOTEC");

        if (!session.SetImage(CardFace.Front, image))
        {
            var errorResult = session.GetLastError();
            
            return Task.FromResult(
                new DeviceOperationResult(false, $"Error set image. Return code: {errorResult}"));
        }

        _logger.Trace("Print image.");
        var printResult = session.Print(Options.PrintTimeoutMs);

        // A failing print code is reported to the scope as well as returned, which keeps the
        // scope's error reporting in line with the other operations.
        if (printResult != ReturnCode.Ok)
        {
            connectionScope.Report(printResult);
            
            return Task.FromResult(new DeviceOperationResult(false,
                    $"Error print image. Return code: {printResult}"));
        }

        return Task.FromResult(new DeviceOperationResult(true));
    }

    /// <summary>
    /// Redraws the image onto a new 24bpp RGB bitmap of the same size. This normalizes any source
    /// pixel format, such as 32-bit ARGB or indexed, before saving it as BMP.
    /// </summary>
    private byte[] ImageToBmpByteArray(Image image)
    {
        var bitmap = new Bitmap(
            image.Width, image.Height, PixelFormat.Format24bppRgb);

        using (var g = Graphics.FromImage(bitmap))
        {
            g.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        using var ms = new MemoryStream();
        bitmap.Save(ms, ImageFormat.Bmp);

        return ms.ToArray();
    }

    /// <summary>
    /// CallerMemberName fills in the calling method's name as the operation label. A null timeout
    /// selects the helper overload without a lock timeout.
    /// </summary>
    private ConnectionScope CreateConnectionScope(int? lockTimeoutMs = null, [CallerMemberName] string operation = null)
    {
        return lockTimeoutMs == null ?
            _evolisDevice.CreateConnectionScope(operation) :
            _evolisDevice.CreateConnectionScope(lockTimeoutMs.GetValueOrDefault(), operation);
    }
}
