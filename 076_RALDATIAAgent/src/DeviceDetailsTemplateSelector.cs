/*
 * Chooses the details DataTemplate for a device by running a fixed chain of checks, each on either
 * an emulator interface the device implements or the functional class it reports, and looks up the
 * matching template by key from the container's resources. The first check that matches wins, so a
 * device that fits several branches gets the earliest one. FindResource searches upward from the
 * container to application resources and throws when a key is missing, so every key named here
 * must be reachable. Items that are not devices, or containers that are not framework elements,
 * get null.
 */
using RALDATIA.Devices.Shared.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace RALDATIA.Agent
{
    public class DeviceDetailsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The pattern match both binds the element used for resource lookup and filters out
            // non-device items; anything else drops to the null return.
            if (container is FrameworkElement element && item is IDevice device)
            {
                // Each emulator check comes before the class check of the same kind, so a printer
                // emulator that also reports the Printer class gets the emulator template;
                // swapping them would show it with the plain printer template.
                if (device is IPrinterEmulator)
                {
                    return element.FindResource("PrinterEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.Printer)
                {
                    return element.FindResource("PrinterDetailsTemplate") as DataTemplate;
                }
                if (device is IBarcodeScannerEmulator)
                {
                    return element.FindResource("BarcodeScannerEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.BarcodeScanner)
                {
                    return element.FindResource("BarcodeScannerDetailsTemplate") as DataTemplate;
                }
                if (device is IRfidReaderEmulator)
                {
                    return element.FindResource("RfidReaderEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.RfidReader)
                {
                    return element.FindResource("RfidReaderDetailsTemplate") as DataTemplate;
                }
                // Proximity sensors and LED displays have no emulator branch, so every device of
                // those classes gets the plain template; since this runs before the card dispenser
                // checks, a card dispenser emulator reporting the ProximitySensor class would land
                // here.
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.ProximitySensor)
                {
                    return element.FindResource("ProximitySensorDetailsTemplate") as DataTemplate;
                }
                if (device is ICardDispenserEmulator)
                {
                    return element.FindResource("CardDispenserEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.CardDispenser)
                {
                    return element.FindResource("CardDispenserDetailsTemplate") as DataTemplate;
                }
                if (device is ICardCollectorEmulator)
                {
                    return element.FindResource("CardCollectorEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.CardCollector)
                {
                    return element.FindResource("CardCollectorDetailsTemplate") as DataTemplate;
                }
                if (device is IDocumentScannerEmulator)
                {
                    return element.FindResource("DocumentScannerEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.DocumentScanner)
                {
                    return element.FindResource("DocumentScannerDetailsTemplate") as DataTemplate;
                }
                if (device is ILicensePlateRecognitionEmulator)
                {
                    return element.FindResource("LicensePlateRecognitionEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.LicensePlateRecognition)
                {
                    return element.FindResource("LicensePlateRecognitionDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.LedDisplay)
                {
                    return element.FindResource("LedDisplayDetailsTemplate") as DataTemplate;
                }
                if (device is IWeighingTerminalEmulator)
                {
                    return element.FindResource("WeighingTerminalEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.WeighingTerminal)
                {
                    return element.FindResource("WeighingTerminalDetailsTemplate") as DataTemplate;
                }
                if (device is IPageScannerEmulator)
                {
                    return element.FindResource("PageScannerEmulatorDetailsTemplate") as DataTemplate;
                }
                if (device.FunctionalClass == Devices.Shared.DeviceFunctionalClass.PageScanner)
                {
                    return element.FindResource("PageScannerDetailsTemplate") as DataTemplate;
                }
                // Input/output devices are matched only by the emulator interface; one that is not
                // an emulator has no branch of its own and falls through to the empty template.
                if (device is IInputOutputEmulator)
                {
                    return element.FindResource("InputOutputEmulatorDetailsTemplate") as DataTemplate;
                }
                // Fallback for any device that implements none of the listed emulator interfaces
                // and reports none of the tested classes.
                return element.FindResource("EmptyDeviceDetailsTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
