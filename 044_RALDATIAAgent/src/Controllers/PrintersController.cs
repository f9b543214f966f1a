/*
 * Serves printing requests for printers chosen by an optional instance name: images from an upload
 * or URI, PDFs from a URI or stored file id, and structured text, plus printer size and status
 * reports. Content is fetched into memory first, then handed to the printer, and a failed result
 * becomes a DeviceOperationException. PrintFromFileId relies on FilesHelper for metadata and
 * streams, and on PrintStream, which accepts PDF content only; non-PDF content ends in 422.
 */
using System.Threading.Tasks;
using RALDATIA.Agent.Exceptions;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PrintersController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpPost("PrintImage")]
        public async Task<IActionResult> PrintImage(IFormFile file, string instanceName = null)
        {
            ControllerArgumentNullException.ThrowIfNull(file, nameof(file));

            // The upload is buffered in full because the printer takes a byte array.
            using var memoryStream = new MemoryStream();
            await file.CopyToAsync(memoryStream);
            var printer = _deviceManager.GetPrinter(instanceName);
            var printResult = await printer.PrintImage(memoryStream.ToArray());
            DeviceOperationException.ThrowIfNotSuccessful(printResult);
            return Ok();
        }

        [HttpPost("PrintImageFromUri")]
        public async Task<IActionResult> PrintImageFromUri(string uri, string instanceName = null)
        {
            var printer = _deviceManager.GetPrinter(instanceName);
            var printResult = await printer.PrintImage(await GetFileContent(uri));
            DeviceOperationException.ThrowIfNotSuccessful(printResult);
            return Ok();
        }

        [HttpPost("PrintPdfFromUri")]
        public async Task<IActionResult> PrintPdfFromUri(string uri, string instanceName = null, int fromPage = 0, int toPage = 0)
        {
            var printer = _deviceManager.GetPrinter(instanceName);
            using var memoryStream = new MemoryStream(await GetFileContent(uri));
            var printResult = await printer.PrintPdf(memoryStream, fromPage, toPage);
            DeviceOperationException.ThrowIfNotSuccessful(printResult);
            return Ok();
        }

        [HttpPost("PrintFromFileId")]
        [ProducesResponseType(StatusCodes.Status422UnprocessableEntity)]
        public async Task<IActionResult> PrintFromFileId(Guid fileId, string instanceName = null, int fromPage = 0, int toPage = 0)
        {
            var printer = _deviceManager.GetPrinter(instanceName);
            DeviceNotFoundException.ThrowIfNull(printer, DeviceFunctionalClass.Printer, instanceName);

            // Missing metadata means the file id is unknown, so 404 is returned before any stream
            // is opened.
            var fileMetadata = FilesHelper.GetFileMetadata(fileId);
            if (fileMetadata == null)
            {
                return NotFound();
            }

            // A non-null stream for fromPage selects the per-page loop. A null stream selects the
            // whole-file branch below, which requests index -1.
            var stream = FilesHelper.GetFileStream(fileId, fromPage);
            if (stream != null)
            {
                while (true)
                {
                    // Each stream is printed with range 0..0 because the page was chosen when the
                    // stream was requested. For fromPage=2 and toPage=4, the loop prints streams
                    // 2, 3 and 4, then returns Ok; if fromPage is not below toPage, only the first
                    // stream is printed.
                    if (await PrintStream(printer, stream, fileMetadata.ContentType, 0, 0))
                    {
                        if (fromPage < toPage)
                        {
                            ++fromPage;
                            stream = FilesHelper.GetFileStream(fileId, fromPage);
                            if (stream == null)
                            {
                                // Pages already printed stay printed, but a missing later page
                                // still ends the request with 404.
                                return NotFound();
                            }
                        }
                        else
                        {
                            return Ok();
                        }
                    }
                    else
                    {
                        // A false result means the content type is not PDF, so control falls
                        // through to the 422 response.
                        break;
                    }
                }
            }
            else
            {
                stream = FilesHelper.GetFileStream(fileId, -1);
                if (stream == null)
                {
                    return NotFound();
                }

                // Here the requested page range is passed along, so page selection is left to
                // PrintPdf.
                if (await PrintStream(printer, stream, fileMetadata.ContentType, fromPage, toPage))
                {
                    return Ok();
                }
            }

            return UnprocessableEntity();

        }

        private async Task<bool> PrintStream(IPrinter printer, Stream stream, string contentType, int fromPage, int toPage)
        {
            // The stream is disposed here whether or not it is printed, so callers must not reuse
            // it.
            await using (stream)
            {
                await using var memoryStream = new MemoryStream();
                // The match is ordinal and case-sensitive: a content type containing "pdf"
                // qualifies, while "PDF" does not.
                if (contentType.Contains("pdf"))
                {
                    await stream.CopyToAsync(memoryStream);
                    var printResult = await printer.PrintPdf(memoryStream, fromPage, toPage);
                    DeviceOperationException.ThrowIfNotSuccessful(printResult);
                    return true;
                }
            }

            return false;
        }

        private async Task<byte[]> GetFileContent(string uri)
        {
            // A string that is not an absolute URI throws here. File URIs are read from local
            // disk, and all other URIs are downloaded with a new HttpClient on each call.
            var uriTmp = new Uri(uri);
            if (uriTmp.IsFile)
            {
                return await Task.FromResult(await System.IO.File.ReadAllBytesAsync(uriTmp.LocalPath));
            }

            using var client = new HttpClient();
            return await client.GetByteArrayAsync(uri);
        }

        [HttpPost("PrintText")]
        public async Task<IActionResult> PrintText(TextData[] textData, string instanceName = null)
        {
            // A null or empty array is rejected as a missing argument before any printer lookup.
            if (textData == null || textData.Length == 0)
            {
                throw new ControllerArgumentNullException(nameof(textData));
            }

            var printer = _deviceManager.GetPrinter(instanceName);
            var printResult = await printer.PrintText(textData);
            DeviceOperationException.ThrowIfNotSuccessful(printResult);
            return Ok();
        }

        [HttpGet("{instanceName}")]
        public Task<PrinterInfoDto> GetPrinterInfo(string instanceName)
        {
            var printer = _deviceManager.GetPrinter(instanceName);

            return Task.FromResult(new PrinterInfoDto()
            {
                InstanceName = printer.InstanceName,
                PaperWidth = printer.GetPaperWidth(),
                PaperHeight = printer.GetPaperHeight(),
                UseDispenserForPrinting = printer.GetUseDispenserForPrinting()
            });
        }

        [HttpGet("{instanceName}/status")]
        public Task<DeviceStatusDto> GetPrinterStatus(string instanceName)
        {
            var printer = _deviceManager.GetPrinter(instanceName);

            var status = DeviceStateMapper.Map(printer.State);
            // A printer mapped as Ok is downgraded to Error unless its last paper status is
            // PlentyOfPaper or EndIsNearVia. Any other paper status turns Ok into Error, while
            // states other than Ok are kept as mapped.
            if (status is DeviceStatus.Ok && !printer.LastPaperStatus.In(PaperStatus.PlentyOfPaper, PaperStatus.EndIsNearVia))
            {
                status = DeviceStatus.Error;
            }

            return Task.FromResult(new DeviceStatusDto()
            {
                InstanceName = printer.InstanceName,
                DeviceStatus = status,
            });
        }

        [HttpGet]
        public Task<PrinterInfoDto[]> GetPrintersInfo()
        {
            // Devices are filtered by functional class and then cast to IPrinter, so a
            // printer-class device that does not implement IPrinter throws InvalidCastException.
            return Task.FromResult(_deviceManager.Devices
                .Where(d => d.FunctionalClass == DeviceFunctionalClass.Printer)
                .Select(p => new PrinterInfoDto()
                {
                    InstanceName = p.InstanceName,
                    PaperWidth = ((IPrinter)p).GetPaperWidth(),
                    PaperHeight = ((IPrinter)p).GetPaperHeight(),
                    UseDispenserForPrinting = ((IPrinter)p).GetUseDispenserForPrinting()
                })
                .ToArray());
        }
    }
}
