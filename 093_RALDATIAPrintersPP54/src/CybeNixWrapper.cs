/*
 * Wraps a CybeNix printer connection so each call returns a DeviceOperationResult instead of
 * throwing. InitUsb or InitEthernet must run first, because each creates a fresh CybeNix instance
 * in the shared field. Every public method goes through Do, which refuses to call the device while
 * that field is null. Device and general exceptions are logged and turned into failed results with
 * a formatted message. Value-returning calls carry the device's return value in Data.
 */
using System;
using Custom.PP54SM;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.Printers.PP54
{
    public class CybeNixWrapper
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stays null until an Init method runs; each Init call replaces it with a new instance.
        /// </summary>
        private CybeNix _cybeNix;

        /// <summary>
        /// Timeout passed to ResetDevice together with forward ejection after the reset.
        /// </summary>
        private int DEFAULT_RESET_TIMEOUT = 20000;

        /// <summary>
        /// Delimits the fields of the print data string that PP54 builds; PP54 reads it from here
        /// instead of keeping its own copy.
        /// </summary>
        public static char PrintDataSeparator = '#';

        public DeviceOperationResult InitUsb(string usbPortCompleteName, int searchEventsDelay)
        {
            // Assigned before the call so that Do's null check lets InitUsbComm run.
            _cybeNix = new CybeNix();
            return Do(() => _cybeNix.InitUsbComm(usbPortCompleteName, searchEventsDelay));
        }

        public DeviceOperationResult InitEthernet(string ipAddress, uint portNumber, int searchEventsDelay)
        {
            _cybeNix = new CybeNix();
            return Do(() => _cybeNix.InitEthernetComm(ipAddress, portNumber, searchEventsDelay));
        }

        public DeviceOperationResult ResetDevice()
        {
            return Do(() => _cybeNix.ResetDevice(CybeNix.EjectDirectionAfterReset.FORWARD, DEFAULT_RESET_TIMEOUT));
        }

        public DeviceOperationResult FeedTicket()
        {
            return Do(() => _cybeNix.FeedTicket());
        }

        public DeviceOperationResult PrintTicket(bool feedBeforePrinting = false)
        {
            // The flag only picks the FeedBeforePrinting value; orientation is always portrait.
            return Do(() => _cybeNix.PrintTicket(
                feedBeforePrinting
                    ? CybeNix.FeedBeforePrinting.YES
                    : CybeNix.FeedBeforePrinting.NO, CybeNix.LayoutOrientation.PORTRAIT));
        }

        public DeviceOperationResult EjectTicket()
        {
            return Do(() => _cybeNix.EjectTicket(CybeNix.EjectionChannel.DEFAULT));
        }

        public DeviceOperationResult DeleteAllTicketLogos()
        {
            return Do(() => _cybeNix.DeleteAllTicketLogos());
        }

        public DeviceOperationResult SaveTicketLogoFile(int objectNumber, byte[] objectData)
        {
            return Do(() => _cybeNix.SaveTicketLogoFile(objectNumber, objectData));
        }

        public DeviceOperationResult DeleteAllFonts()
        {
            return Do(() => _cybeNix.DeleteAllFonts());
        }

        public DeviceOperationResult SaveFontFile(int objectNumber, byte[] objectData)
        {
            return Do(() => _cybeNix.SaveFontFile(objectNumber, objectData));
        }

        public DeviceOperationResult DeleteAllLayouts()
        {
            return Do(() => _cybeNix.DeleteAllLayouts());
        }

        public DeviceOperationResult SaveLayout(byte[] objectData)
        {
            return Do(() => _cybeNix.SaveLayout(objectData));
        }

        public DeviceOperationResult ClearPrintDataBuffer()
        {
            return Do(() => _cybeNix.ClearPrintDataBuffer());
        }

        public DeviceOperationResult SendPrintData(byte[] data)
        {
            return Do(() => _cybeNix.SendPrintData(data));
        }

        public DeviceOperationResult<GalriToStatus> GetPrinterStatusClass()
        {
            return Do(() => _cybeNix.GetPrinterStatusClass());
        }

        public DeviceOperationResult<byte[]> GetPrinterStatus()
        {
            return Do(() => _cybeNix.GetPrinterStatus());
        }

        /// <summary>
        /// Adapts a void action to the generic Do by returning null, then copies only the success
        /// flag and message, so the null Data is dropped.
        /// </summary>
        private DeviceOperationResult Do(Action action)
        {
            var result = Do(() =>
            {
                action();
                return null as object;
            });

            return new DeviceOperationResult(result.IsSuccessful, result.Message);
        }

        private DeviceOperationResult<T> Do<T>(Func<T> action)
        {
            // Checked before the try, so an uninitialized wrapper fails without invoking the
            // action or writing to the log.
            if (_cybeNix == null)
            {
                return new DeviceOperationResult<T>(false, "Printer is not initialized");
            }

            try
            {
                // On success, the action's return value becomes the result's data.
                return new DeviceOperationResult<T>(action());
            }
            catch (CybeNixException ex)
            {
                // Both device exception types expose an error code and a description; they are
                // formatted the same way, prefixed with the exception type name.
                var message = $"CybeNixException: {ex.CErrorCode} - {ex.StrErrorDescription}";
                _logger.Error(ex, message);
                return new DeviceOperationResult<T>(false, message);
            }
            catch (GalriToErrorException ex)
            {
                var message = $"GalriToErrorException: {ex.CErrorCode} - {ex.StrErrorDescription}";
                _logger.Error(ex, message);
                return new DeviceOperationResult<T>(false, message);
            }
            catch (Exception ex)
            {
                // Catching Exception last turns any remaining exception into a failed result; only
                // its Message reaches the result, while the full exception goes to the log.
                var message = "Custom operation exception: " + ex.Message;
                _logger.Error(ex, message);
                return new DeviceOperationResult<T>(false, message);
            }
        }
    }
}
