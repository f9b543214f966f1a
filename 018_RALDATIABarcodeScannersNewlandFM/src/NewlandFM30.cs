/*
 * Reports whether the serial-port scanner is usable: it fails if no port is set or the port is
 * closed, then queries WMI Plug and Play entities for the one whose caption contains the port
 * name. The device passes only if that caption contains "[online]"; otherwise the result carries
 * the caption.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using PubSub;
using System.Management;

namespace RALDATIA.BarcodeScanners.NewlandFM30
{
    public class NewlandFM30 : ComPortBarcodeScanner
    {
        public override string ManufacturerName => "Newland";
        public override string ModelName => "FM30";

        public NewlandFM30(IPublisher publisher) : base(publisher)
        {
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            if (string.IsNullOrEmpty(ActualComPort))
            {
                return Task.FromResult(new DeviceOperationResult(false, "Port is not defined and not detected"));
            }

            if (!IsPortOpen)
            {
                return Task.FromResult(new DeviceOperationResult(false, "Port is closed"));
            }

            using (ManagementObjectSearcher searcher =
                   new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity"))
            {
                List<ManagementBaseObject> devices = searcher.Get().Cast<ManagementBaseObject>().ToList();

                // This is a substring match, and the first entity whose caption contains the port
                // name is used.
                ManagementBaseObject newlandDevice = devices.FirstOrDefault(p => p["Caption"] != null && ((string)p["Caption"]).Contains(ActualComPort));

                // When no entity matches, the caption is empty, so the check reports offline and
                // also adds the driver hint.
                var caption = newlandDevice != null ? (string)newlandDevice["Caption"] : string.Empty;
                var isOnline = caption.Contains("[online]");

                if (!isOnline)
                {
                    var message = $"Device is offline. Port caption: {caption}";

                    if (!caption.Contains("Newland"))
                    {
                        message += $". Check if UFCOM driver is installed";
                    }
					
                    return Task.FromResult(new DeviceOperationResult(false, message));
                }

            }

            return Task.FromResult(new DeviceOperationResult(true));
        }
    }
}
