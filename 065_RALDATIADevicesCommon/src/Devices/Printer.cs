/*
 * Abstract base for printer devices. Each public Print method first refreshes the paper status and
 * refuses to print unless it is OK or NearEmpty. It then calls a protected *Int virtual, which by
 * default reports NotSupported. Subclasses can implement those virtuals with the
 * *IntImplementation helpers. These print images through System.Drawing.Printing or PDFs through
 * PdfiumViewer, then poll the Windows print spooler for a job whose name contains the generated
 * document name. Polling stops when that job finishes, reports a failure flag, or
 * Options.PrintTimeout runs out. The timestamped document name is the only link between a print
 * call and its spool job.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using PdfiumViewer;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Threading.Tasks;
using Point = System.Drawing.Point;

namespace RALDATIA.Devices.Common.Devices
{
    public abstract class Printer<T> : DeviceBase<T>, IPrinter
        where T : PrinterOptions, new()
    {
        /// <summary>
        /// Prefix of every generated document name, and so part of the text that spool jobs are
        /// matched on.
        /// </summary>
        protected const string PrintDocName = "Kiosk Device Manager Document";
        /// <summary>
        /// Pixel width used by GetMaxWidth when neither the options nor the driver give a usable
        /// width.
        /// </summary>
        private const int DefaultWidth = 1000;

        private PaperStatus _lastPaperStatus;

        /// <summary>
        /// A relative path, so saved images land under the process's current directory.
        /// </summary>
        private const string ImageFolder = "PrintedImages";

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Printer;

        /// <summary>
        /// Cached result of the last GetPaperStatus call. It is written through the base
        /// SetProperty.
        /// </summary>
        public PaperStatus LastPaperStatus
        {
            get => _lastPaperStatus;
            protected set => SetProperty(ref _lastPaperStatus, value);
        }

        /// <summary>
        /// Base initialization must succeed, or ThrowIfNotSuccessful throws. Afterwards the paper
        /// status is read only to fill LastPaperStatus, and its value does not change the result.
        /// </summary>
        public override async Task<DeviceOperationResult> Initialize()
        {
            var result = await base.Initialize();

            // Throw Exception
            DeviceOperationException.ThrowIfNotSuccessful(result);

            await GetPaperStatus();

            return result;
        }

        /// <summary>
        /// Only Unknown counts as a failed check. Any other status, including an empty paper state,
        /// passes.
        /// </summary>
        protected override async Task<DeviceOperationResult> CheckInt()
        {
            var paperStatus = await GetPaperStatus();

            if (paperStatus == PaperStatus.Unknown)
            {
                return new DeviceOperationResult(false, "Printer status could not be determined");
            }

            return new DeviceOperationResult(true);
        }

        public virtual async Task<PaperStatus> GetPaperStatus()
        {
            // In any state other than Ok or OfflineOk, the hardware is not queried and the status
            // becomes Unknown.
            if (!State.In(DeviceState.Ok, DeviceState.OfflineOk))
            {
                LastPaperStatus = PaperStatus.Unknown;
            }
            else
            {
                LastPaperStatus = await GetPaperStatusInt();
            }

            return LastPaperStatus;
        }

        protected abstract Task<PaperStatus> GetPaperStatusInt();

        public virtual async Task<DeviceOperationResult> PrintPdf(Stream data, int fromPage = 0, int toPage = 0)
        {
            var paperStatus = await GetPaperStatus();

            string message = string.Empty;
            // The message is filled in only when the status is rejected.
            if (!PaperStatusIsOkForPrinting(paperStatus, ref message))
            {
                return new DeviceOperationResult(false, message);
            }

            return await PrintPdfInt(data, fromPage, toPage);
        }

        protected virtual Task<DeviceOperationResult> PrintPdfInt(Stream data, int fromPage = 0, int toPage = 0)
        {
            return Task.FromResult(new DeviceOperationResult(false, "Not supported", null, DeviceOperationFailReason.NotSupportedInSettings));
        }

        /// <summary>
        /// A null or empty printerName leaves the PDF print document's own default printer.
        /// Options.PrinterName is not applied on this path, so subclasses must pass it in.
        /// </summary>
        protected async Task<DeviceOperationResult> PrintPdfIntImplementation(Stream data, string printerName = null, int fromPage = 0, int toPage = 0)
        {
            var printResult = await DefaultPrintPdf(data, printerName, fromPage, toPage);

            if (!printResult.IsSuccessful)
            {
                return printResult;
            }

            // printResult.Data holds the generated document name, which is used to find the spool
            // job.
            return await WaitForDocumentIsPrinted(printResult.Data);
        }

        public virtual async Task<DeviceOperationResult> PrintImage(byte[] data)
        {
            var paperStatus = await GetPaperStatus();

            string message = string.Empty;
            if (!PaperStatusIsOkForPrinting(paperStatus, ref message))
            {
                return new DeviceOperationResult(false, message);
            }

            return await PrintImageInt(data);
        }

        /// <summary>
        /// Print image in async mode - wait for printing end
        /// </summary>
        protected virtual Task<DeviceOperationResult> PrintImageInt(byte[] data)
        {
            return Task.FromResult(new DeviceOperationResult(false, "Not supported", null, DeviceOperationFailReason.NotSupportedInSettings));
        }

        protected async Task<DeviceOperationResult> PrintImageIntImplementation(byte[] data)
        {
            var printResult = await DefaultPrintImage(data);

            if (!printResult.IsSuccessful)
            {
                return printResult;
            }

            return await WaitForDocumentIsPrinted(printResult.Data);
        }

        /// <summary>
        /// The image is decoded once here to check its size and again inside the PrintPage handler
        /// to draw it. For example, with MaxWidth 0 and a driver width of 568 px, a 600 px wide
        /// image is refused. An image shorter than MinHeight (10 px by default) is refused too.
        /// </summary>
        protected Task<DeviceOperationResult<string>> DefaultPrintImage(byte[] data)
        {
            var printDoc = CreatePrintDocument();

            var imageWidth = GetImageWidth(data);

            var maxWidth = GetMaxWidth(printDoc);

            if (imageWidth.Width > maxWidth)
            {
                return Task.FromResult(new DeviceOperationResult<string>(null, false, $"Image width ({imageWidth.Width}) more than page max width ({maxWidth})", null, DeviceOperationFailReason.NotSupportedInSettings));
            }

            if (imageWidth.Height < Options.MinHeight)
            {
                return Task.FromResult(new DeviceOperationResult<string>(null, false, $"Image height ({imageWidth.Height}) less than page min height ({Options.MinHeight})", null, DeviceOperationFailReason.NotSupportedInSettings));
            }

            // The handler never sets HasMorePages, so each image prints on a single page.
            printDoc.PrintPage += (_, e) =>
            {
                using (var ms = new MemoryStream(data))
                {
                    using (var theImage = Image.FromStream(ms))
                    {
                        _logger.Log(LogLevel.Debug, $"Print image: {theImage.Width}x{theImage.Height}");

                        Debug.Assert(e.Graphics != null, "e.Graphics != null");

                        // Pixel units make the sizes passed to DrawImage device pixels, which
                        // matches the pixel widths worked out by GetPrintableWidth.
                        e.Graphics.PageUnit = GraphicsUnit.Pixel;

                        int newWidth = theImage.Width;
                        int newHeight = theImage.Height;

                        // AutoScale fits the image to the printable width and keeps its aspect
                        // ratio. For example, a 400x300 image on a 568 px printable width gives a
                        // factor of 1.42, so it is drawn at 568x426. When AutoScale is on, Scale
                        // is ignored.
                        if (Options.AutoScale)
                        {
                            var printableWidth = GetPrintableWidth(printDoc, false);
                            if (printableWidth > 0)
                            {
                                newWidth = printableWidth;
                                var transformation = (double) newWidth / theImage.Width;
                                newHeight = (int) (newHeight * transformation);
                                _logger.Log(LogLevel.Debug, $"Scale to: {newWidth}x{newHeight}");
                            }
                            else
                            {
                                _logger.Log(LogLevel.Debug, "Scale not possible.");
                            }
                        }
                        else if (Math.Abs(Options.Scale - 1) > 0.01)
                        {
                            newWidth = (int) (newWidth * Options.Scale);
                            newHeight = (int) (newHeight * Options.Scale);
                        }

                        e.Graphics.DrawImage(theImage, 0, 0, newWidth, newHeight);

                        if (Options.SavePrintedImage)
                        {
                            // The timestamp in the document name contains colons, which Windows
                            // file names cannot hold, so they are removed.
                            SaveImage(theImage, printDoc.DocumentName.Replace(":", "") + ".png");
                        }
                    }
                }
            };

            // The document name returned below is the key WaitForDocumentIsPrinted searches the
            // spooler for.
            printDoc.Print();

            return Task.FromResult(new DeviceOperationResult<string>(printDoc.DocumentName, true));
        }

        public virtual async Task<DeviceOperationResult> PrintText(TextData[] data)
        {
            var paperStatus = await GetPaperStatus();

            string message = string.Empty;
            if (!PaperStatusIsOkForPrinting(paperStatus, ref message))
            {
                return new DeviceOperationResult(false, message);
            }

            return await PrintTextInt(data);
        }

        protected virtual Task<DeviceOperationResult> PrintTextInt(TextData[] data)
        {
            return Task.FromResult(new DeviceOperationResult(false, "Not supported", null, DeviceOperationFailReason.NotSupportedInSettings));
        }

        /// <summary>
        /// Gives the same pixel width that DefaultPrintImage checks images against.
        /// </summary>
        public virtual int GetPaperWidth()
        {
            var printDoc = CreatePrintDocument();

            return GetMaxWidth(printDoc);
        }

        /// <summary>
        /// By default no paper height is known and no dispenser is used. Subclasses may override
        /// these.
        /// </summary>
        public virtual int? GetPaperHeight()
        {
            return null;
        }

        public virtual bool GetUseDispenserForPrinting()
        {
            return false;
        }

        /// <summary>
        /// A fresh document with a new timestamped name. When Options.PrinterName is null, the
        /// system default printer is used.
        /// </summary>
        private PrintDocument CreatePrintDocument()
        {
            var printDoc = new PrintDocument
            {
                DocumentName = GenerateDocName(),
            };

            if (Options.PrinterName != null)
            {
                printDoc.PrinterSettings.PrinterName = Options.PrinterName;
            }

            return printDoc;
        }

        /// <summary>
        /// The width comes from the first source that gives one: the configured MaxWidth if it is
        /// greater than 0 and below int.MaxValue, then the driver's printable width, then
        /// DefaultWidth (1000).
        /// </summary>
        private int GetMaxWidth(PrintDocument doc)
        {
            var maxWidth = Options.MaxWidth;

            if (maxWidth > 0 && maxWidth < int.MaxValue)
            {
                return maxWidth;
            }

            var printableWidth = GetPrintableWidth(doc, true);

            if (printableWidth > 0)
            {
                return printableWidth;
            }

            _logger.Log(LogLevel.Debug, $"Use default width.");

            return DefaultWidth;
        }

        /// <summary>
        /// Returns the width in pixels, or -1 when it cannot be worked out. Callers treat any value
        /// of 0 or less as unusable. printLog suppresses the fallback messages when called from the
        /// print handler.
        /// </summary>
        private int GetPrintableWidth(PrintDocument doc, bool printLog)
        {
            var defaultPageSettings = doc.PrinterSettings.DefaultPageSettings;

            if (Options.LogExtraInfo)
            {
                _logger.Log(LogLevel.Debug, $"Printable area: {defaultPageSettings.PrintableArea.Width}x{defaultPageSettings.PrintableArea.Height}.");
                _logger.Log(LogLevel.Debug, $"Paper size: {defaultPageSettings.PaperSize.Width}x{defaultPageSettings.PaperSize.Height}.");
                _logger.Log(LogLevel.Debug, $"Resolution: {defaultPageSettings.PrinterResolution.X}x{defaultPageSettings.PrinterResolution.Y}.");
            }

            // A negative X means the resolution is a quality kind rather than DPI. That leaves
            // nothing to convert with, so the method gives up.
            if (defaultPageSettings.PrinterResolution.X < 0)
            {
                if (printLog)
                {
                    _logger.Log(LogLevel.Debug, $"Printer resolution is negative ({defaultPageSettings.PrinterResolution.X}).");
                }

                return -1;
            }

            var width = defaultPageSettings.PrintableArea.Width;
            if (width < 0)
            {
                if (printLog)
                {
                    _logger.Log(LogLevel.Debug, $"Printable area is negative ({width}), default paper size is taken.");
                }

                // When the printable area is negative, the full paper width is used instead.
                width = defaultPageSettings.PaperSize.Width;
            }

            return ConvertSizeToPixels(width, defaultPageSettings.PrinterResolution.X);
        }

        /// <summary>
        /// Page sizes are in hundredths of an inch. For example, 280 at 203 DPI gives 280 / 100 ×
        /// 203 = 568.4, which truncates to 568 px.
        /// </summary>
        private int ConvertSizeToPixels(float size, int resolution)
        {
            return (int) (size / 100.0 * resolution);
        }

        /// <summary>
        /// Returns the full size, height included. The image is decoded from a copy of the bytes.
        /// </summary>
        private Size GetImageWidth(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                using (var theImage = Image.FromStream(ms))
                {
                    return theImage.Size;
                }
            }
        }

        /// <summary>
        /// Only OK and NearEmpty allow printing. Any other status fills message and logs it as an
        /// error.
        /// </summary>
        protected bool PaperStatusIsOkForPrinting(PaperStatus paperStatus, ref string message)
        {
            if (!paperStatus.In(PaperStatus.OK, PaperStatus.NearEmpty))
            {
                message = $"Wrong printer paper status: {paperStatus}";
                _logger.Log(LogLevel.Error, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The polling runs on the thread pool so Thread.Sleep does not block the caller. Finding
        /// the job and waiting for it to finish share one startTime, so the total wait is bounded
        /// by PrintTimeout (20 s by default) plus about one 100 ms poll.
        /// </summary>
        protected async Task<DeviceOperationResult> WaitForDocumentIsPrinted(string docName)
        {
            return await Task.Run(() =>
            {
                var startTime = DateTime.Now;
                PrintSystemJobInfo job;
                while ((job = FindPrintJob(docName)) == null && DateTime.Now - startTime <= Options.PrintTimeout)
                {
                    Thread.Sleep(100);
                }

                // The job never appeared in any queue before the timeout.
                if (job == null)
                {
                    var message = "Search for print job timed out";
                    _logger.Log(LogLevel.Error, message);
                    return new DeviceOperationResult(false, message);
                }

                DeviceOperationResult checkResult;
                // A null result means the job is still in progress, so polling continues.
                while ((checkResult = CheckIsDocumentPrinted(job)) == null && DateTime.Now - startTime <= Options.PrintTimeout)
                {
                    Thread.Sleep(100);
                }

                if (checkResult == null)
                {
                    var message = "Waiting for document printing timed out";
                    _logger.Log(LogLevel.Error, message);
                    return new DeviceOperationResult(false, message);
                }

                return checkResult;
            });
        }

        /// <summary>
        /// Searches every queue on the local print server, not only the target printer. A job
        /// matches if its JobName or Name contains jobName, and the first match wins. Two documents
        /// started in the same second share a name, so either job may be returned.
        /// </summary>
        protected PrintSystemJobInfo FindPrintJob(string jobName)
        {
            var printServer = new PrintServer(PrintSystemDesiredAccess.EnumerateServer);

            var printQueues = printServer.GetPrintQueues();
            foreach (var printQueue in printQueues)
            {
                // Refresh reloads the queue, so jobs spooled since it was obtained are included.
                printQueue.Refresh();
                var anyJobs = printQueue.GetPrintJobInfoCollection();
                foreach (var printSystemJobInfo in anyJobs)
                {
                    if (printSystemJobInfo.JobName.Contains(jobName) || printSystemJobInfo.Name.Contains(jobName))
                    {
                        return printSystemJobInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns success if Completed, Printed, Deleted or Deleting is set. This is checked
        /// first, so Error together with Printed still counts as success. Otherwise the first of
        /// Blocked, Error, Offline, PaperOut and UserIntervention found gives a failure. It returns
        /// null while none of these flags is set.
        /// </summary>
        protected DeviceOperationResult CheckIsDocumentPrinted(PrintSystemJobInfo job)
        {
            // Refresh reloads JobStatus from the spooler. Without it, every poll would see the
            // same status.
            job.Refresh();

            if (!((job.JobStatus & PrintJobStatus.Completed) != PrintJobStatus.Completed &&
                  (job.JobStatus & PrintJobStatus.Printed) != PrintJobStatus.Printed &&
                  (job.JobStatus & PrintJobStatus.Deleted) != PrintJobStatus.Deleted)
                || (job.JobStatus & PrintJobStatus.Deleting) == PrintJobStatus.Deleting)
            {
                return new DeviceOperationResult(true, null);
            }

            if ((job.JobStatus & PrintJobStatus.Blocked) == PrintJobStatus.Blocked)
            {
                return new DeviceOperationResult(false, "Print job is blocked", null);
            }

            if ((job.JobStatus & PrintJobStatus.Error) == PrintJobStatus.Error)
            {
                return new DeviceOperationResult(false, "Print job has an error", null);
            }

            if ((job.JobStatus & PrintJobStatus.Offline) == PrintJobStatus.Offline)
            {
                return new DeviceOperationResult(false, "The printer is offline", null);
            }

            if ((job.JobStatus & PrintJobStatus.PaperOut) == PrintJobStatus.PaperOut)
            {
                return new DeviceOperationResult(false, "The printer is out of paper", null);
            }

            if ((job.JobStatus & PrintJobStatus.UserIntervention) == PrintJobStatus.UserIntervention)
            {
                return new DeviceOperationResult(false, "The printer needs human intervention.", null);
            }

            return null;
        }

        /// <summary>
        /// Prints in PdfPrintMode.CutMargin. fromPage and toPage are copied unchanged into the
        /// printer settings.
        /// </summary>
        private Task<DeviceOperationResult<string>> DefaultPrintPdf(Stream data, string printerName = null, int fromPage = 0, int toPage = 0)
        {
            using (var document = PdfDocument.Load(data))
            {
                using (var printDocument = document.CreatePrintDocument(PdfPrintMode.CutMargin))
                {
                    if (!string.IsNullOrEmpty(printerName))
                        printDocument.PrinterSettings.PrinterName = printerName;

                    // The name is set before Print so the spool job carries it and FindPrintJob
                    // can find it.
                    printDocument.DocumentName = GenerateDocName();
                    printDocument.PrinterSettings.FromPage = fromPage;
                    printDocument.PrinterSettings.ToPage = toPage;
                    printDocument.Print();

                    return Task.FromResult(new DeviceOperationResult<string>(printDocument.DocumentName, true));
                }
            }
        }

        /// <summary>
        /// The timestamp has one-second resolution, for example "Kiosk Device Manager Document
        /// 05.03.2024 14:07:09".
        /// </summary>
        private string GenerateDocName()
        {
            return $"{PrintDocName} {DateTime.Now:dd.MM.yyyy HH:mm:ss}";
        }

        #region Saving image

        /// <summary>
        /// Failures are logged, not thrown, so a failed save inside the PrintPage handler does not
        /// stop printing. The folder is created when it does not exist.
        /// </summary>
        protected void SaveImage(System.Drawing.Image img, string name)
        {
            try
            {
                if (!Directory.Exists(ImageFolder))
                {
                    Directory.CreateDirectory(ImageFolder);
                }

                var path = Path.Combine(ImageFolder, name);
                img.Save(path, ImageFormat.Png);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error save image. Message: " + e.Message);
            }
        }

        #endregion

    }
}
