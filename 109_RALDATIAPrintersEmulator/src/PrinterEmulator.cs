/*
 * Exports a MEF device type descriptor for an emulated printer and implements the printer
 * operations without hardware. Checks and paper status report success and Normal, while printing
 * decodes the image bytes, redraws them into a bitmap sized by the scaling options, and can save
 * both images as PNG files. Paper size and the dispenser flag come straight from Options.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Common.Devices;
using NLog;

namespace RALDATIA.Printers.Emulator
{
    [Export(typeof(IDeviceType))]
    public class PrinterEmulatorType : IDeviceType
    {
        /// <summary>
        /// The GUID string is parsed again on every access, but the value is constant.
        /// </summary>
        public Guid Id => Guid.Parse("00000000-7B62-48BB-A09A-6A00FB1C0004");
        public Type Type => typeof(PrinterEmulator);
    }

    public class PrinterEmulator : Printer<Options>, IPrinterEmulator
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public override string ManufacturerName => "Emulator";
        public override string ModelName => "Printer";

        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        protected override Task<PaperStatus> GetPaperStatusInt()
        {
			return Task.FromResult(PaperStatus.Normal);
		}

        protected override Task<DeviceOperationResult> PrintImageInt(byte[] data)
        {
            _logger.Trace("Print image.");

            // The stream has to remain open while the decoded image is in use, so both are
            // disposed only when the method ends.
            using var stream = new MemoryStream(data);
            using var sourceImage = System.Drawing.Image.FromStream(stream);

            _logger.Debug($"Print image: {sourceImage.Width}x{sourceImage.Height}");

            int width = sourceImage.Width;
            int height = sourceImage.Height;
            // AutoScale fixes the width to Options.Width and keeps the aspect ratio. For example,
            // an 800x1200 source with Width 1600 gives scale 2.0 and a result of 1600x2400, with
            // the height truncated toward zero.
            if (Options.AutoScale)
            {
                width = Options.Width;
                var scale = (double)width / sourceImage.Width;
                height = (int)(height * scale);
                _logger.Debug($"Scale to: {width}x{height}");
            }
            else if (Math.Abs(Options.Scale - 1.0) > 0.01)
            {
                width = (int)(width * Options.Scale);
                height = (int)(height * Options.Scale);
            }

            var bitmap = new System.Drawing.Bitmap(width, height);
            using var g = System.Drawing.Graphics.FromImage(bitmap);
            // The source is stretched to fill the whole target bitmap.
            g.DrawImage(sourceImage, 0, 0, width, height);
        
            if (Options.SavePrintedImage)
            {
                // The file names are fixed, so they do not change from one print to the next.
                SaveImage(sourceImage, $"printer-emulator-source.png");
                SaveImage(bitmap, $"printer-emulator-print.png");
            }

            return Task.FromResult(new DeviceOperationResult(true));
        }

        public override int GetPaperWidth()
        {
            return Options.Width;
        }

        public override int? GetPaperHeight()
        {
            return Options.Height;
        }

        public override bool GetUseDispenserForPrinting()
        {
            return Options.UseDispenserForPrinting;
        }
	}
}
