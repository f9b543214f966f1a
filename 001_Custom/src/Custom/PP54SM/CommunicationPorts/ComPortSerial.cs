using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using App.Logging;

namespace Custom.PP54SM.CommunicationPorts
{
    /// <summary>
    /// Serial link through System.IO.Ports.
    /// </summary>
    internal sealed class ComPortSerial : ComPort
    {
        // Win32 declarations the SDK's hidden-string lookups take as a key; they hold nothing.
        internal enum OS { }
        internal enum ModemStatusFlags { }
        internal enum EFileAccess { }
        internal enum PurgeComValues { }
        internal enum DtrControl { }
        internal struct COMMCONFIG { }
        internal struct COMMTIMEOUTS { }

        private const int MAXBUFFERSIZE = 65536;

        private SerialPort serialPort;

        public ComPortSerial()
        {
            CommPortType = COMMPORTTYPE.SERIAL;
        }

        public static List<string> EnumComPorts()
        {
            return SerialPort.GetPortNames().ToList();
        }

        public override int OpenSerial(string strComPort, int _lBaudRate, int _lParity, int _lbSize, int _bStop, int _lFxControl)
        {
            Close();
            try
            {
                serialPort = new SerialPort(strComPort, _lBaudRate, (Parity)_lParity, _lbSize, (StopBits)_bStop);
                serialPort.Handshake = (Handshake)_lFxControl;
                serialPort.Open();
            }
            catch (Exception ex)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelError, ex.Message);
                serialPort = null;
                return -1;
            }
            return 0;
        }

        public override void Close()
        {
            if (serialPort != null)
            {
                try
                {
                    serialPort.Close();
                }
                catch (Exception)
                {
                }
                serialPort = null;
            }
        }

        public override int Write(byte[] bBuffer, bool bIsStatus = false)
        {
            try
            {
                serialPort.Write(bBuffer, 0, bBuffer.Length);
            }
            catch (Exception ex)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, ex.Message);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Returns what arrives within the read timeout, or null (and iReturn -1) when nothing does.
        /// </summary>
        public override byte[] Read(ref int iReturn, bool bIsStatus = false)
        {
            iReturn = 0;
            byte[] buffer = new byte[MAXBUFFERSIZE];
            int bytesRead;
            try
            {
                bytesRead = serialPort.Read(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                bytesRead = 0;
            }
            if (bytesRead == 0)
            {
                iReturn = -1;
                return null;
            }
            byte[] result = new byte[bytesRead];
            Array.Copy(buffer, result, bytesRead);
            return result;
        }

        public override void CleanRX()
        {
            if (serialPort != null)
                serialPort.DiscardInBuffer();
        }

        public override void CleanTX()
        {
            if (serialPort != null)
                serialPort.DiscardOutBuffer();
        }

        public override void SetRTimeout(int iTimeoutRead, bool bIsStatus = false)
        {
            if (serialPort != null)
                serialPort.ReadTimeout = iTimeoutRead;
        }

        public override int GetRTimeout()
        {
            return serialPort == null ? 0 : serialPort.ReadTimeout;
        }

        public override bool? IsDeviceOnline()
        {
            return serialPort != null && serialPort.IsOpen;
        }
    }
}
