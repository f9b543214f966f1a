/*
 * Base for document scanners. It fixes the functional class and tracks whether a document is
 * present, logging that at trace level when set. It also gives subclasses a helper that encodes an
 * image as base64 JPEG text, and its initialization succeeds without doing any work.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using NLog;

namespace RALDATIA.Devices.Common.Devices;

public abstract class DocumentScanner<T> : DeviceBase<T>, IDocumentScanner
    where T : DocumentScannerOptions, new()
{
    #region Fields

    private bool _documentPresented;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    #endregion

    #region Properties

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.DocumentScanner;

    public bool DocumentPresented
    {
        get => _documentPresented;
        protected set => SetProperty(ref _documentPresented, value, () =>
        {
            _logger.Trace(_documentPresented
                ? "Document is present."
                : "Document is not present.");
        });
    }

    #endregion
    

    public abstract Task<ScannedDocumentDto> Scan();

    protected override Task<DeviceOperationResult> InitializeImplementation() =>
        Task.FromResult<DeviceOperationResult>(new DeviceOperationResult(true));

    protected string ImageToBase64(Image image)
    {
        // The image is saved as JPEG into memory and the whole buffer is encoded. The stream is
        // disposed when the method returns.
        using var ms = new MemoryStream();

        image.Save(ms, ImageFormat.Jpeg);

        var imageBytes = ms.ToArray();

        return Convert.ToBase64String(imageBytes);
    }

    protected DocumentScanner()
    {
    }
}

public class DocumentScannerOptions
{
    /// <summary>
    /// Scan timeout in milliseconds, 20 seconds by default. This base class does not read it.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public int ScanTimeoutMs { get; set; } = 20_000;
}
