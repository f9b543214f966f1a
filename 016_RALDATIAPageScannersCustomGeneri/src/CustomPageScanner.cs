/*
 * Drives a page scanner through the Chameleon SDK wrapper: it opens the device, reports its
 * status, scans a sheet and then ejects or retracts it, sets the LEDs and closes the device. SDK
 * calls are serialized through _sdkLock, and a background loop reads the status on an interval,
 * skipping a round whenever the lock is busy. A successful scan marks the sheet as held. Further
 * scans are refused until MovePaper confirms that the sheet has moved. Each status read goes
 * through UpdateStatus, which keeps PaperPresent true while a sheet is held.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Custom.ChameleonCSharpWrapperE;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Models;
using GalraNo.Common.Models.Errors;
using NLog;

namespace RALDATIA.PageScanners.Custom.Generic
{
    public class CustomPageScanner : PageScannerDevice<Options>
    {
        /// <summary>
        /// Upper bound for MovePaper's wait; with a 50 ms sleep per round, that is at most about 60
        /// status re-reads after the first.
        /// </summary>
        private const int PaperMoveTimeoutMs = 3000;

        // Chameleon result codes that are reported as page scanner errors.
        private const long ChameleonNoDevice = 0x50100;
        /// <summary>
        /// These are matched against ChameleonException.ErrorCode cast to long in
        /// GetScanFailedResult; any other code falls back to reading the status.
        /// </summary>
        private const long ChameleonPaperJam = 0x51000;
        private const long ChameleonCoverOpen = 0x51200;
        private const long ChameleonDoubleSheet = 0x51300;
        private const long ChameleonOutOfPaper = 0x54300;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Monitor locks are re-entrant, so GetScanFailedResult can lock again while
        /// ScanImplementation already holds this lock on the same thread.
        /// </summary>
        private readonly object _sdkLock = new();

        /// <summary>
        /// Created on the first initialization and kept after Release, so a later initialization
        /// reopens the same instance through the IsOpen check.
        /// </summary>
        private ChameleonScanner? _scanner;
        private CancellationTokenSource? _pollCancellationTokenSource;
        /// <summary>
        /// Compared with != in UpdateStatus, so only a changed status is logged.
        /// </summary>
        private ScannerStatus? _lastStatus;
        /// <summary>
        /// Set only after Scan returns and cleared only when MovePaper confirms the sheet moved;
        /// while true, scans are rejected and PaperPresent stays true.
        /// </summary>
        private bool _paperHeld;
        /// <summary>
        /// Limits the poll loop to logging the first of a run of failures; a successful poll resets
        /// it.
        /// </summary>
        private bool _pollErrorLogged;
        /// <summary>
        /// Library and device info is logged only once per instance, on the first successful open.
        /// </summary>
        private bool _infoPrinted;

        public override string ManufacturerName => "Custom";
        public override string ModelName => "Generic";

        protected override Task<DeviceOperationResult> InitializeImplementation()
        {
            try
            {
                _scanner ??= new ChameleonScanner(Options);
                lock (_sdkLock)
                {
                    if (!_scanner.IsOpen)
                    {
                        _scanner.Open();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Cannot open Custom page scanner. Message: {GetMessage(ex)}");
                // A failed open returns early, so no status polling is started.
                return Task.FromResult(GetNotConnectedResult(ex));
            }

            if (!_infoPrinted)
            {
                _logger.Info($"Chameleon library version: {_scanner.LibraryVersion}. Device: {_scanner.DeviceInfo}");
                _infoPrinted = true;
            }

            // A fresh initialization assumes no sheet is held from before.
            _paperHeld = false;

            // StartStatusPolling cancels any earlier loop first, so repeated initializations leave
            // one active loop.
            StartStatusPolling();

            return base.InitializeImplementation();
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            // Matches both a null scanner (never initialized) and a closed one.
            if (_scanner is not { IsOpen: true })
            {
                return Task.FromResult(new DeviceOperationResult(ErrorConstants.PageScanner.NotConnected));
            }

            try
            {
                ScannerStatus status;
                lock (_sdkLock)
                {
                    status = _scanner.GetStatus();
                }

                // PaperPresent is refreshed before the status is turned into a result, so it is
                // current even when an error is returned.
                UpdateStatus(status);

                return Task.FromResult(ToResult(status));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Error get Custom page scanner status. Message: {GetMessage(ex)}");
                return Task.FromResult(GetNotConnectedResult(ex));
            }
        }

        protected override async Task<ScannedPageDto> ScanImplementation(PageScanSettings settings)
        {
            // Thrown rather than returned, so the caller sees a wrong-state failure before any
            // wait for paper.
            if (_paperHeld)
            {
                throw new DeviceOperationException(new DeviceOperationResult(
                    success: false,
                    message: "The scanned sheet is held in the scanner. Eject or retract it first.",
                    code: null,
                    failReason: DeviceOperationFailReason.DeviceWrongState));
            }

            await WaitForPaper(settings.ScanTimeoutMs);

            // The blocking SDK work runs off the caller's thread; the lock is held across the scan
            // and the after-scan move, so the poll loop skips rounds meanwhile.
            var images = await Task.Run(() =>
            {
                lock (_sdkLock)
                {
                    ScannedImages images;
                    try
                    {
                        images = _scanner!.Scan(settings);
                        _paperHeld = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Scan failed. Message: {GetMessage(ex)}");

                        // return the sheet to the operator when possible.
                        var scanFailed = GetScanFailedResult(ex);
                        // The failure result is computed before the eject, so the status it reads
                        // still shows the state the scan failed in; the eject's own result is
                        // ignored.
                        MovePaper(PageScanAfterAction.Eject);

                        throw new DeviceOperationException(scanFailed);
                    }

                    // With movedByScan, MovePaper sends no command and only waits for the status
                    // to show the move; a failure is just logged, the images are still returned
                    // and _paperHeld stays true.
                    var afterScan = MovePaper(settings.AfterScan, movedByScan: true);
                    if (!afterScan.IsSuccessful)
                    {
                        _logger.Warn($"After scan action '{settings.AfterScan}' failed: {afterScan.Message}");
                    }

                    return images;
                }
            });

            // Back may be null; it is then logged as 0 bytes.
            _logger.Info($"Scanned. Front: {images.Front.Length} bytes, back: {images.Back?.Length ?? 0} bytes, {images.Width}x{images.Height}.");

            // The rotated path decodes the JPEG bytes into bitmaps, while the unrotated path
            // passes the raw bytes with the reported size.
            return Options.Rotate180
                ? CreateRotatedResult(images, settings)
                : CreateResult(images.Front, images.Back, images.Width, images.Height, settings);
        }

        /// <summary>
        /// Rotates the images by 180 degrees and creates the scan result from them.
        /// </summary>
        private ScannedPageDto CreateRotatedResult(ScannedImages images, PageScanSettings settings)
        {
            // Both bitmaps are disposed when this method returns, so CreateResult must be done
            // with them by then.
            using var front = LoadRotated(images.Front);
            // A using declaration accepts null, so a missing back side needs no extra branch.
            using var back = images.Back == null ? null : LoadRotated(images.Back);

            return CreateResult(front, back, settings);
        }

        private static Image LoadRotated(byte[] jpeg)
        {
            using var ms = new MemoryStream(jpeg);
            using var image = Image.FromStream(ms);

            // Copying into a new Bitmap frees the result from the MemoryStream, which GDI+ would
            // otherwise need open for the image's lifetime; flipping both X and Y equals a
            // 180-degree turn.
            var rotated = new Bitmap(image);
            rotated.RotateFlip(RotateFlipType.RotateNoneFlipXY);

            return rotated;
        }

        protected override Task<DeviceOperationResult> EjectImplementation()
        {
            return Task.Run(() =>
            {
                lock (_sdkLock)
                {
                    // MovePaper catches its own exceptions, so this task completes with a failed
                    // result rather than faulting.
                    return MovePaper(PageScanAfterAction.Eject);
                }
            });
        }

        protected override Task<DeviceOperationResult> RetractImplementation()
        {
            return Task.Run(() =>
            {
                lock (_sdkLock)
                {
                    return MovePaper(PageScanAfterAction.Retract);
                }
            });
        }

        protected override Task<DeviceOperationResult> SetLedImplementation(PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area)
        {
            return Task.Run(() =>
            {
                try
                {
                    lock (_sdkLock)
                    {
                        // Only the SDK call is locked; logging and building the result happen
                        // after the lock is released.
                        _scanner!.SetLed(color, mode, area);
                    }

                    _logger.Debug($"Led: {color} {mode} ({area})");

                    return new DeviceOperationResult(success: true);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Set led failed. Message: {GetMessage(ex)}");

                    return new DeviceOperationResult(success: false, message: GetMessage(ex));
                }
            });
        }

        public override async Task<DeviceOperationResult> Release()
        {
            // Cancelling does not wait for the loop, but the lock below makes Close wait for a
            // poll already in progress.
            StopStatusPolling();

            if (_scanner != null)
            {
                try
                {
                    lock (_sdkLock)
                    {
                        if (_scanner.IsOpen)
                        {
                            // The LED is switched off only on an open device, while Close is
                            // called in either case.
                            _scanner.SetLed(PageScannerLedColor.Off, PageScannerLedMode.Steady, PageScannerLedArea.All);
                        }

                        _scanner.Close();
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Error close Custom page scanner. Message: {GetMessage(ex)}");
                }
            }

            return await base.Release();
        }

        /// <summary>
        /// Ejects the sheet back to the operator or retracts it into the scanner.
        /// Waits until the status shows that the sheet has moved.
        /// </summary>
        private DeviceOperationResult MovePaper(PageScanAfterAction action, bool movedByScan = false)
        {
            // None returns success without reading the status and leaves _paperHeld unchanged.
            if (action == PageScanAfterAction.None)
            {
                return new DeviceOperationResult(success: true);
            }

            try
            {
                _logger.Info($"{action} paper{(movedByScan ? " (after scan)" : string.Empty)}.");

                // Only explicit eject or retract requests send a command; after a scan, or for any
                // action other than Eject when not after a scan, Retract or no command is issued.
                if (!movedByScan && action == PageScanAfterAction.Eject)
                {
                    _scanner!.Eject();
                }
                else if (!movedByScan)
                {
                    _scanner!.Retract();
                }

                var sw = Stopwatch.StartNew();
                // The first read happens right away, so a sheet that has already moved exits with
                // no sleep.
                var status = _scanner!.GetStatus();
                // If the timeout runs out, the loop simply stops. The result is then checked
                // for failure below.
                while (!IsMoved(status, action) && sw.ElapsedMilliseconds < PaperMoveTimeoutMs)
                {
                    Thread.Sleep(50);
                    status = _scanner.GetStatus();
                }

                // Eject failure is judged by paper inside or a jam, not by IsMoved: if the
                // operator takes the sheet during the wait, IsMoved stays false until the 3000 ms
                // timeout, but this check passes and the eject counts as successful.
                if (action == PageScanAfterAction.Eject && (status.PaperInside || status.PaperJam))
                {
                    // the sheet is not delivered.
                    _logger.Warn($"The sheet did not leave the scanner after eject. Status: {status}");

                    UpdateStatus(status);

                    return new DeviceOperationResult(ErrorConstants.PageScanner.PaperJam, "The sheet did not leave the scanner.");
                }

                // A retract fails only while the sheet still shows at the input after the wait.
                if (action != PageScanAfterAction.Eject && !IsMoved(status, action))
                {
                    // the sheet is still at the input.
                    _logger.Warn($"The sheet did not leave the input after retract. Status: {status}");

                    UpdateStatus(status);

                    return new DeviceOperationResult(success: false, message: "The sheet did not leave the input after retract.");
                }

                // Reached only when the move is confirmed, so a failed move keeps later scans
                // blocked.
                _paperHeld = false;

                UpdateStatus(status);

                if (action == PageScanAfterAction.Eject)
                {
                    OnPaperReturned();
                }

                return new DeviceOperationResult(success: true);
            }
            catch (Exception ex)
            {
                // Exceptions from the SDK become a failed result and leave _paperHeld as it was.
                _logger.Error(ex, $"{action} failed. Message: {GetMessage(ex)}");

                return new DeviceOperationResult(success: false, message: GetMessage(ex));
            }
        }

        private static bool IsMoved(ScannerStatus status, PageScanAfterAction action)
        {
            // Eject counts as done when the sheet is back at the input and no longer inside; any
            // other action counts as done once the input is empty.
            return action == PageScanAfterAction.Eject
                ? (status.PaperAtInput && !status.PaperInside)
                : (!status.PaperAtInput);
        }

        private DeviceOperationResult GetScanFailedResult(Exception exception)
        {
            if (exception is ChameleonException chameleonException)
            {
                // For example, code 0x51000 maps to PaperJam; an unmapped code gives null and
                // falls through to the status check.
                ErrorConstants.PageScanner? error = (long)chameleonException.ErrorCode switch
                {
                    ChameleonNoDevice => ErrorConstants.PageScanner.NotConnected,
                    ChameleonOutOfPaper => ErrorConstants.PageScanner.OutOfPaper,
                    ChameleonPaperJam => ErrorConstants.PageScanner.PaperJam,
                    ChameleonCoverOpen => ErrorConstants.PageScanner.CoverOpen,
                    ChameleonDoubleSheet => ErrorConstants.PageScanner.DoubleSheet,
                    _ => null
                };

                if (error.HasValue)
                {
                    return new DeviceOperationResult(error.Value, GetMessage(exception));
                }
            }

            // Called while the scan lock is already held, so taking the lock again does not block
            // on the same thread.
            try
            {
                ScannerStatus status;
                lock (_sdkLock)
                {
                    status = _scanner!.GetStatus();
                }

                var statusResult = ToResult(status);
                if (!statusResult.IsSuccessful)
                {
                    return statusResult;
                }
            }
            catch (Exception ex)
            {
                // A status read failure only goes to the trace log; the generic scan-failed result
                // below is used instead.
                _logger.Trace($"Cannot get status after a failed scan. Message: {GetMessage(ex)}");
            }

            // Used when neither the error code nor the status gives a specific reason.
            return new DeviceOperationResult(ErrorConstants.PageScanner.ScanFailed, GetMessage(exception));
        }

        private static DeviceOperationResult GetNotConnectedResult(Exception exception)
        {
            var error = ErrorConstants.PageScanner.NotConnected;

            // The text of the not-connected error is joined with the exception detail, so both
            // appear in one message.
            return new DeviceOperationResult(
                success: false,
                message: $"{error.GetMessage()} {GetMessage(exception)}",
                code: error.GetCode());
        }

        private static string GetMessage(Exception exception)
        {
            // Chameleon exceptions are reported by their error code only, not by their Message.
            return exception is ChameleonException chameleonException
                ? $"Chameleon error: {chameleonException.ErrorCode}."
                : exception.Message;
        }

        private static DeviceOperationResult ToResult(ScannerStatus status)
        {
            // Checked in priority order jam, cover, double sheet; if several flags are set, only
            // the first is reported.
            if (status.PaperJam)
            {
                return new DeviceOperationResult(ErrorConstants.PageScanner.PaperJam);
            }

            if (status.CoverOpen)
            {
                return new DeviceOperationResult(ErrorConstants.PageScanner.CoverOpen);
            }

            if (status.DoubleSheet)
            {
                return new DeviceOperationResult(ErrorConstants.PageScanner.DoubleSheet);
            }

            return new DeviceOperationResult(success: true);
        }

        private void UpdateStatus(ScannerStatus status)
        {
            // Runs from both the poll thread and the SDK task threads; PaperPresent is recomputed
            // on every call, even when the status is unchanged.
            if (_lastStatus != status)
            {
                _logger.Debug($"Status: {status}");
                _lastStatus = status;
            }

            // while the sheet is held, the paper is present.
            PaperPresent = _paperHeld || status.PaperAtInput;
        }

        private void StartStatusPolling()
        {
            StopStatusPolling();

            _pollCancellationTokenSource = new CancellationTokenSource();
            var token = _pollCancellationTokenSource.Token;

            // The task is not awaited; PollStatus catches its own SDK errors, and the token stops
            // it from starting if it is cancelled first.
            Task.Run(() => PollStatus(token), token);
        }

        private void StopStatusPolling()
        {
            _pollCancellationTokenSource?.Cancel();
            _pollCancellationTokenSource?.Dispose();
            _pollCancellationTokenSource = null;
        }

        private async Task PollStatus(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // TryEnter does not block, so while a scan or move holds the lock, this round is
                // skipped instead of queueing behind it.
                if (Monitor.TryEnter(_sdkLock))
                {
                    try
                    {
                        // Safe to dereference because polling starts only after the scanner was
                        // opened.
                        UpdateStatus(_scanner!.GetStatus());
                        _pollErrorLogged = false;
                    }
                    catch (Exception exception)
                    {
                        if (!_pollErrorLogged)
                        {
                            _logger.Error(exception, $"Error poll Custom page scanner status. Message: {GetMessage(exception)}");
                            _pollErrorLogged = true;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(_sdkLock);
                    }
                }

                try
                {
                    // Cancelling during the delay throws and ends the loop at once instead of
                    // waiting out the interval.
                    await Task.Delay(Options.StatusPollIntervalMs, token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }
    }
}
