/*
 * Wraps one discovered scanner. FromPointerArray turns a native array of ScannerDeviceStruct into
 * ScannerDevice objects, each filled field by field from its own struct. ToString formats the
 * device differently for USB and ETHWIFI ports and returns an empty string for any other port.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class ScannerDevice : BaseChameleonInputOutput<ScannerDeviceStruct>
    {

        /// <summary>
        /// Converts the whole pointed-to array first, then wraps only the first updatedLength
        /// entries. With updatedLength 2, the result holds devices built from managedArray[0] and
        /// managedArray[1]. A length of 0 gives an empty array. A negative length makes the array
        /// allocation throw, and a length larger than the managed array makes the indexing fail.
        /// </summary>
        internal static ScannerDevice[] FromPointerArray(TypeUtils.TArrayPointer<ScannerDeviceStruct> arrayPointer, int updatedLength)
        {
            var managedArray = arrayPointer.AsManaged();
            var result = new ScannerDevice[updatedLength];
            for (int i=0; i < updatedLength; i++)
            {
                result[i] = new ScannerDevice();
                result[i].FillWithStructEquivalent(managedArray[i]);
            }

            return result;
        }
        public uint DeviceId { get; private set; }
        public uint USBVid { get; private set; }                // Usb vendor id
        public uint USBPid { get; private set; }                // Usb product id
        public string SerialNumber { get; private set; }       // Serial number of scanner
        public eScannerType ScannerType { get; private set; }   // Scanner Type (Powered, UsbPowered, Eth/wifi, Smart CEA, UsbInternal )
        public eDeviceModel DeviceModel { get; private set; }   // Scanner Model such as Frontier, Plutone , ETC
        public eCommunicationPort CommunicationPort { get; private set; }// Comunication port Used : USB, ETHWIFI, ILLEGAL DEVICE
        public string IPAddress { get; private set; }     // Ip address of scanner
        public uint IPPort { get; private set; }                // ip port of scanner
        public int FileDescriptor { get; private set; }         // Internal usage  - do not use
        public byte USBEndpointRX { get; private set; }         // EP number. Linux internal usage
        public byte USBEndpointTX { get; private set; }         // EP number. Linux internal usage
        public byte USBEndpointRX_RT { get; private set; }      // EP number. Linux internal usage
        public byte USBEndpointTX_RT { get; private set; }      // EP number. Linux internal usage

        public override string ToString()
        {
            string result = "";

            // The USB text shows DeviceId as 0x plus eight uppercase hex digits, so 26 becomes
            // "0x0000001A". Vid and Pid are shown as four hex digits with no prefix. The parts are
            // joined with no separator between a value and the next label.
            if (CommunicationPort == eCommunicationPort.USB)
            {
                result = "<Device Id> : " + string.Format("0x{0:X8}", DeviceId) +
                    "<USB Vid> : " + string.Format("{0:X4}", USBVid) + "<USB Pid> : " + string.Format("{0:X4}", USBPid) +
                    "<USB Serial Number> : " + SerialNumber;
            }
            else if (CommunicationPort == eCommunicationPort.ETHWIFI)
            {
                // The network text adds the scanner type, the model and the port, each through its
                // enum's ToString.
                result = "<Device Id> : " + string.Format("0x{0:X8}", DeviceId) + "<IPAddress> : " + IPAddress +
                    "<IPPort> : " + IPPort.ToString() + "<Scanner Type> : " + ScannerType.ToString() +
                    "<DeviceModel> : " + DeviceModel.ToString() + "<CommunicationPort> : " + CommunicationPort.ToString();
            }
            // For ILLEGAL_DEVICE or any unlisted port value, result stays empty.
            return result;
        }

        /// <summary>
        /// Every field is copied whatever the port, so USB and IP fields are both set.
        /// CommunicationPort alone decides which of them ToString shows.
        /// </summary>
        internal override void FillWithStructEquivalent(in ScannerDeviceStruct structEquivalent)
        {
            DeviceId =  structEquivalent.dwDeviceID;
            USBVid =  structEquivalent.dwVid;
            USBPid =  structEquivalent.dwPid;
            SerialNumber =  structEquivalent.szSerialNumber;
            ScannerType =  (eScannerType)structEquivalent.scannerType;
            DeviceModel =  (eDeviceModel)structEquivalent.deviceModel;
            // The cast is unchecked, so a value outside the declared members is kept. ToString
            // then falls through both branches and returns an empty string.
            CommunicationPort =  (eCommunicationPort)structEquivalent.commPort;
            IPAddress =  structEquivalent.szIPAddress;
            IPPort =  structEquivalent.dwIPPort;
            FileDescriptor =  structEquivalent.dFileDescriptor;
            USBEndpointRX =  structEquivalent.bUsbEnpointRx;
            USBEndpointTX =  structEquivalent.bUsbEnpointTx;
            USBEndpointRX_RT =  structEquivalent.bUsbEnpointRx_RT;
            USBEndpointTX_RT =  structEquivalent.bUsbEnpointTx_RT;
        }
    }
}
