using System;
using System.Collections.Generic;
using Custom.PP54SM.CommunicationPorts;

namespace App.Logging
{
    /// <summary>
    /// The communication layer the printer classes talk through: it opens the ComPort of the
    /// chosen type and hands every call to it.
    /// </summary>
    internal sealed class CommLayer
    {
        private ComPort comPort;

        /// <summary>
        /// Set while the status thread uses the layer; its traffic is then logged at the archive
        /// level.
        /// </summary>
        public bool IsStatusThreadMode { get; set; }

        public static List<string> EnumUsbDevices()
        {
            return ComPortUsb.EnumUsbDevices();
        }

        public static List<string> EnumComPorts()
        {
            return ComPortSerial.EnumComPorts();
        }

        public static List<string> EnumEthDevices(int minTimeoutToSearch, int searchTime)
        {
            return ComPortEthernet.EnumEthDevices(minTimeoutToSearch, searchTime);
        }

        /// <summary>
        /// Opens the port: a serial port name at the given baud rate (8N1), a USB device name, or an
        /// Ethernet "address : port". The open is tried once more per retry; the read timeout is
        /// then set to timeout ms.
        /// </summary>
        public CommResult Open(ComPort.COMMPORTTYPE commPortType, string portName, int baudRate, int retries, int timeout)
        {
            Close();
            int result = -1;
            for (int i = 0; i <= retries && result != 0; i++)
            {
                switch (commPortType)
                {
                    case ComPort.COMMPORTTYPE.SERIAL:
                        comPort = new ComPortSerial();
                        result = comPort.OpenSerial(portName, baudRate, 0, 8, 1, 0);
                        break;
                    case ComPort.COMMPORTTYPE.USB:
                        comPort = new ComPortUsb();
                        result = comPort.OpenUsb(portName, null, null, true);
                        break;
                    case ComPort.COMMPORTTYPE.ETHERNET:
                        comPort = new ComPortEthernet();
                        string[] address = portName.Split(':');
                        result = address.Length == 2 ? comPort.OpenEthernet(address[0].Trim(), Convert.ToInt32(address[1].Trim())) : -1;
                        break;
                    default:
                        return new CommResult(false);
                }
            }
            if (result != 0)
            {
                comPort = null;
                return new CommResult(false);
            }
            comPort.SetRTimeout(timeout, IsStatusThreadMode);
            return new CommResult(true);
        }

        public void Close()
        {
            if (comPort != null)
            {
                comPort.Close();
                comPort = null;
            }
        }

        public void CleanRx()
        {
            if (comPort != null)
                comPort.CleanRX();
        }

        /// <summary>
        /// Succeeds when the port took the whole buffer.
        /// </summary>
        public CommResult Write(byte[] data)
        {
            if (comPort == null)
                return new CommResult(false);
            return new CommResult(comPort.Write(data, IsStatusThreadMode) == 0);
        }

        /// <summary>
        /// What arrives within the current read timeout, or null when nothing does.
        /// </summary>
        public byte[] Read()
        {
            if (comPort == null)
                return null;
            int iReturn = 0;
            return comPort.Read(ref iReturn, IsStatusThreadMode);
        }

        /// <summary>
        /// Reads with its own timeout (ms), keeping the port's timeout for later reads. Never gives
        /// null: nothing read is an empty array. offset is the number of leading bytes to skip.
        /// </summary>
        public byte[] Read(int offset, int timeout)
        {
            byte[] data = ReadProtocollData(timeout, IsStatusThreadMode);
            if (data == null || data.Length <= offset)
                return new byte[0];
            byte[] result = new byte[data.Length - offset];
            Array.Copy(data, offset, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// One reply read within timeout ms, or null when none comes.
        /// </summary>
        public byte[] ReadProtocollData(int timeout, bool isStatus)
        {
            if (comPort == null)
                return null;
            int previousTimeout = comPort.GetRTimeout();
            comPort.SetRTimeout(timeout, isStatus);
            int iReturn = 0;
            byte[] data = comPort.Read(ref iReturn, isStatus);
            comPort.SetRTimeout(previousTimeout, isStatus);
            return data;
        }

        /// <summary>
        /// Success when the open port reports the device online.
        /// </summary>
        public CommResult IsDeviceOnline()
        {
            return new CommResult(comPort != null && comPort.IsDeviceOnline() == true);
        }
    }
}
