/*
 * Defines the shared surface of a communication port: a port-type tag, read and write packet
 * sizes, and virtual open, read, write, buffer-clearing and timeout methods. The bodies here do
 * nothing and return sentinel values (-1, null or 0), so callers get a failure result unless an
 * overriding class supplies real behaviour.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using Custom.PP54SM.Communication;

namespace Custom.PP54SM.CommunicationPorts
{
    partial class ComPort
    {
        public enum COMMPORTTYPE
        {
            /// <summary>
            /// NONE is -1 rather than 0, so an unassigned _CommPortType holds the enum default 0
            /// and reads as SERIAL, not NONE.
            /// </summary>
            NONE = -1,
            SERIAL = 0,
            ETHERNET = 1,
            USB = 2
        }
        /// <summary>
        /// Definition of the type of communication port.
        /// </summary>
        COMMPORTTYPE _CommPortType;
        public COMMPORTTYPE CommPortType
        {
            get
            {
                return _CommPortType;
            }
            set
            {
                _CommPortType = value;
            }
        }

        public virtual void Close() { }
        /// <summary>
        /// Returns -1 and ignores both the buffer and bIsStatus.
        /// </summary>
        public virtual int Write(byte[] bBuffer, bool bIsStatus = false) { return -1; }
        /// <summary>
        /// Leaves iReturn unchanged and returns null, so callers must check for null before using
        /// the buffer.
        /// </summary>
        public virtual byte[] Read(ref int iReturn, bool bIsStatus = false) { return null; }
        public virtual void CleanRX() { }
        public virtual void CleanTX() { }
        public virtual void SetRTimeout(int iTimeoutRead, bool bIsStatus = false) { }
        public virtual int GetRTimeout() { return 0; }

        /// <summary>
        /// Only stored and returned here; nothing in this class uses it to size reads.
        /// </summary>
        protected int _iPacketsizeRead;
        public int PacketSizeRead
        {
            get
            {
                return _iPacketsizeRead;
            }

            set
            {
                _iPacketsizeRead = value;
            }
        }

        protected int _iPacketsizeWrite;
        public int PacketSizeWrite
        {
            get
            {
                return _iPacketsizeWrite;
            }

            set
            {
                _iPacketsizeWrite = value;
            }
        }
        public virtual int OpenSerial(string strComPort, int _lBaudRate, int _lParity, int _lbSize, int _bStop, int _lFxControl)
        {
            return -1;
        }
        public virtual int OpenUsb(string strVid, string strPid, string strSN, bool bIsAPrinter)
        {
            return -1;
        }
        public virtual int OpenEthernet(string strIP, int iPort)
        {
            return -1;
        }
        /// <summary>
        /// Returns null, which is neither a definite online nor a definite offline answer.
        /// </summary>
        public virtual Boolean? IsDeviceOnline()
        {
            return null;
        }
    }
}
