/*
 * Connects to a device over Ethernet and moves raw bytes to and from it, and can also find devices
 * on the local network. EnumEthDevices stands alone: it broadcasts over UDP and collects the
 * addresses of senders whose replies match. For a connection, OpenEthernet runs
 * OpenEthernetDevice, which closes any earlier link, pings the host, connects over TCP within a
 * time limit and builds the streams. Write and Read log the bytes and pass them to EthernetWrite
 * and EthernetRead, which use the shared networkStream, so a successful open must come first.
 * SetRTimeout, the cleaning methods, Close and the finalizer all act on the same connection
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using App.Logging;
using Custom.PP54SM.Communication;
using Custom.PP54SM.Events;
using Custom.PP54SM.Printer;

namespace Custom.PP54SM.CommunicationPorts
{
    internal sealed class ComPortEthernet : ComPort
    {
        #region Constant Fields
        /// <summary>
        /// Time limit in milliseconds for the TCP connect wait in OpenEthernetDevice.
        /// </summary>
        public const int DEF_TIMEOUT_CONNECTION = 3000;
        /// <summary>
        /// Default write timeout in milliseconds; SetRTimeout always resets the write timeout to
        /// this value, and discovery uses it as the UDP receive timeout.
        /// </summary>
        public const int DEF_TIMEOUT_WRITE = 200;
        /// <summary>
        /// Default read timeout in milliseconds; discovery also pauses this long after a UDP socket
        /// error.
        /// </summary>
        public const int DEF_TIMEOUT_READ = 20;
        /// <summary>
        /// TCP port added to every address that discovery finds; it is static rather than const, so
        /// it can be changed at run time.
        /// </summary>
        public static int DEF_TCPPORT = 9100;
        /// <summary>
        /// Default for the inherited PacketSizeWrite, set by the constructor.
        /// </summary>
        public const int DEF_PACKETSIZE_W = 0x100000; // 1MB
        /// <summary>
        /// Size of the scratch buffer for one read, so one Read call returns at most 65536 bytes.
        /// </summary>
        private const int MAXBUFFERSIZE = 65536;  // 64k
        #endregion

        #region Private Fields
        /// <summary>
        /// Address string from the most recent open attempt, used again by IsDeviceOnline; it is
        /// stored before parsing, so an attempt that fails still records it.
        /// </summary>
        private String DeviceIp;
        private TcpClient tcpClient = null;
        /// <summary>
        /// Created only after a connect succeeds and set to null again by CloseEthernetDevice;
        /// reads and writes go straight through this stream.
        /// </summary>
        private NetworkStream networkStream;
        private System.IO.StreamReader streamRead;
        /// <summary>
        /// Only flushed by CleanTX; the byte writes do not pass through this writer.
        /// </summary>
        private System.IO.StreamWriter streamWrite;
        /// <summary>
        /// TimeoutWrite and TimeoutRead keep their values in the fields r and t, declared below.
        /// </summary>
        private int TimeoutWrite { get => r; set => r = value; }
        private int TimeoutRead { get => t; set => t = value; }
        #endregion
#pragma warning disable IDE1006
        private int r, t;
        #region Methods
        /// <summary>
        /// Sends UDP broadcast messages.
        /// Receives for a maximum duration of SEARCH_TIME all receiving packages for checking if those contains devices' IP address.
        /// Returns the list of IP Addresses of devices found.
        /// </summary>
        ///<param name="minTimeoutToSearch"> - Minimum Timeout. If device is found before times up, search continues until the minimum timeout is exceeded.</param>
        ///<param name="searchTime"> - Maximum Timeout. If timeout is exceeded in its entirety, regardless of a device being found, the search process ends.</param>
        /// <returns> - The list of all devices found</returns>
        public static List<String> EnumEthDevices(int minTimeoutToSearch, int searchTime)
        {
            // Discovery runs until searchTime milliseconds have passed, or until
            // minTimeoutToSearch milliseconds have passed once at least one device has answered,
            // whichever comes first.
            UTF8Encoding encoding = new UTF8Encoding();
            List<String> DevicesIpFound = new List<String>();
            LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, string.Concat(new object[] { GalriToIOStatus.DecodeString(1334952507, 'Z', 0), minTimeoutToSearch, ComPortUsb.Create(800649369, null, 6), searchTime }));

            // Replies are read on local UDP port 15001, while each broadcast goes out from and to
            // port 15000.
            UdpClient UDPListeningConnection = new UdpClient(15001);
            UDPListeningConnection.Client.ReceiveTimeout = DEF_TIMEOUT_WRITE;

            DateTime Current = DateTime.Now;
            while (true)
            {
                TimeSpan Span = DateTime.Now - Current;
                // Hard stop: once searchTime has passed, the loop ends whether or not any device
                // has been found.
                if (CeComLayerException.GetTimeSpanMilliseconds(ref Span, 11, 33) >= searchTime)
                {
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(4, 291403588, '·', '9'));
                    break;
                }

                // The minimum timeout applies only after a first device is found; for example,
                // with min 1000 and search 5000, a reply at 300 ms ends the search at about 1000
                // ms, and no reply runs it to about 5000 ms.
                if (DevicesIpFound.Count() != 0)
                {
                    TimeSpan MinSpan = DateTime.Now - Current;
                    if (CeComLayerException.GetTimeSpanMilliseconds(ref MinSpan, 360, 322) >= minTimeoutToSearch)
                    {
                        LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952465, 'W', 3));
                        break;
                    }
                }

                // A new sender socket is bound, used and closed on every pass, so the broadcast
                // repeats until the loop ends.
                UdpClient UDPSendingConnection = new UdpClient(15000, AddressFamily.InterNetwork);
                IPEndPoint UDPBroadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, 15000);
                string Message = GalriToIOStatus.DecodeString(1334952544, 'ñ', 8);
                IPEndPoint UDPReceiveEndPoint = new IPEndPoint(IPAddress.Any, 0);
                UDPSendingConnection.Connect(UDPBroadcastEndPoint);
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedString('\u008C', typeof(ByteConverter), 1, 2074027437), Message));
                UDPSendingConnection.Send(encoding.GetBytes(Message), Message.Length);
                UDPSendingConnection.Close();

                byte[] Data = null;
                try
                {
                    // Receive is called only when bytes are already queued, so a pass with nothing
                    // waiting leaves Data null and does not block.
                    if (UDPListeningConnection.Available > 0)
                    {
                        Data = UDPListeningConnection.Receive(ref UDPReceiveEndPoint);
                    }
                }
                catch (SocketException)
                {
                    // On a socket error the loop pauses briefly and starts the next pass, which
                    // broadcasts again.
                    Thread.Sleep(DEF_TIMEOUT_READ);
                    continue;
                }

                if (Data == null)
                {
                    continue;
                }

                string ReceivedMessage = GalriToIOStatus.GetEncoding(732, 723).GetString(Data, 0, Data.Length);
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(CommPortSettings.ResolveStringEntry(1, 291403603, '\u0005', ' '), ReceivedMessage, UDPReceiveEndPoint.Address.ToString()));

                // A reply must contain both marker strings checked here and below; any other reply
                // is logged and ignored.
                if (ReceivedMessage.IndexOf(GalriToStatus.LookupCachedLabel(1664754778, 1, 10L)) == -1)
                {
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649367, null, 7));
                    continue;
                }

                if (ReceivedMessage.IndexOf(GalriToIOStatus.DecodeString(1334952549, 'V', 0)) == -1)
                {
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649365, null, 5));
                    continue;
                }

                // The entry combines the sender's address with DEF_TCPPORT, so it can be passed on
                // to an Ethernet open.
                string IpFromSender = string.Format(GalriToStatus.LookupCachedString('\u008A', typeof(GenericEventArgs), 5, 2074027454), UDPReceiveEndPoint.Address.ToString(), DEF_TCPPORT);
                bool AlreadyFound = false;
                // Only the first reply from a given sender is added, which keeps every entry in
                // the list distinct.
                for (int i = 0; i < DevicesIpFound.Count(); i++)
                {
                    if (DevicesIpFound[i] == IpFromSender)
                    {
                        AlreadyFound = true;
                        break;
                    }
                }

                if (AlreadyFound)
                {
                    continue;
                }

                DevicesIpFound.Add(IpFromSender);
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedString(')', typeof(CybeNix), 0, 2074027405), IpFromSender));
            }

            // The listener is closed only after the loop ends, so the port stays bound for the
            // whole search.
            UDPListeningConnection.Close();
            UDPListeningConnection = null;
            return DevicesIpFound;
        }

        /// <summary>
        /// Sets the default timeouts and packet size, and marks the inherited port type as
        /// Ethernet.
        /// </summary>
        public ComPortEthernet()
        {
            TimeoutWrite = DEF_TIMEOUT_WRITE;
            TimeoutRead = DEF_TIMEOUT_READ;
            PacketSizeWrite = DEF_PACKETSIZE_W;
            CommPortType = ComPort.COMMPORTTYPE.ETHERNET;
        }

        /// <summary>
        /// Returns 0 on success and -1 on failure, passing on the result of OpenEthernetDevice.
        /// </summary>
        public override int OpenEthernet(string strIP, int iPort)
        {
            LogService.WriteLogEntry(LogService.GetCallingMethodName(), LogWorker.LevelFatal, string.Concat(new object[] { GalriToStatus.LookupCachedLabel(1664754782, 2, 13L), strIP, GalriToStatus.LookupCachedString('\u00AD', typeof(ComPortSerial.OS), 2, 2074027419), iPort, GalriToIOStatus.DecodeString(1334952542, '\u0015', 3) }));
            int iResult = OpenEthernetDevice(strIP, iPort);
            if (iResult == -1)
            {
                // After a failed open, both cleaning methods return without work if the streams
                // were never created, because each checks for null first.
                EthernetCleanRead();
                EthernetCleanWrite();
                LogService.WriteLogEntry(LogService.GetCallingMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(4, 291403637, 'ò', 'â'));
            }
            else
            {
                LogService.WriteLogEntry(LogService.GetCallingMethodName(), LogWorker.LevelFatal, ComPortUsb.Create(800649345, null, 0));
            }
            return iResult;
        }

        /// <summary>
        /// The finalizer releases a connection that was never closed explicitly; tcpClient is set
        /// to null on close, so an earlier Close prevents a second release.
        /// </summary>
        ~ComPortEthernet()
        {
            if (tcpClient != null)
            {
                CloseEthernetDevice();
                LogService.WriteLogEntry(LogService.GetCallingMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(5, 291403533, 'I', 'O'));
            }
        }

        public override void Close()
        {
            CloseEthernetDevice();
        }

        public override int Write(byte[] bBuffer, bool bIsStatus = false)
        {
            // Status traffic is logged at the archive level, and other traffic at the error level.
            byte logLevel = bIsStatus ? LogWorker.ArchiveLevel : LogWorker.LevelError;
            if (bBuffer != null)
            {
                LogService.EnqueueBinaryEntry(LogService.GetCallingMethodName(), logLevel, GalriToIOStatus.DecodeString(1334952534, '\u0012', 2), bBuffer, 0, bBuffer.Length);
            }
            return EthernetWrite(bBuffer);
        }

        public override byte[] Read(ref int iReturn, bool bIsStatus = false)
        {
            byte logLevel = bIsStatus ? LogWorker.ArchiveLevel : LogWorker.LevelError;
            // iReturn is set to -1 and null is returned when the read fails or nothing arrives
            // before TimeoutRead runs out.
            byte[] bBuffer = EthernetRead(ref iReturn);
            if (bBuffer != null)
            {
                LogService.EnqueueBinaryEntry(LogService.GetCallingMethodName(), logLevel, ComPortUsb.Create(800649378, null, 4), bBuffer, 0, bBuffer.Length);
            }
            return bBuffer;
        }

        public override void CleanRX()
        {
            EthernetCleanRead();
        }

        public override void CleanTX()
        {
            EthernetCleanWrite();
        }

        /// <summary>
        /// Changes only the read timeout; the write timeout always goes back to DEF_TIMEOUT_WRITE.
        /// EthernetRead's polling limit comes from TimeoutRead even when no stream is open.
        /// </summary>
        public override void SetRTimeout(int iTimeoutRead, bool bIsStatus = false)
        {
            byte logLevel = bIsStatus ? LogWorker.ArchiveLevel : LogWorker.LevelFatal;
            TimeoutWrite = DEF_TIMEOUT_WRITE;
            TimeoutRead = iTimeoutRead;
            if (networkStream != null)
            {
                // The new values are pushed to the live stream only when one exists; otherwise
                // they are only stored for later use.
                SerialDevice.SetStreamTimeouts<System.IO.Stream>(networkStream, TimeoutRead, 258, 270);
                SerialDevice.SetStreamTimeouts<System.IO.Stream>(networkStream, TimeoutWrite, 750, 739);
            }
            LogService.WriteLogEntry(LogService.GetCallingMethodName(), logLevel, string.Concat(new object[] { GalriToIOStatus.DecodeString(1334952517, '\u009E', 3), TimeoutWrite, CommPortSettings.ResolveStringEntry(3, 291403540, '0', '´'), TimeoutRead }));
        }

        public override int GetRTimeout()
        {
            return TimeoutRead;
        }

        private int OpenEthernetDevice(string strIP, int iPort)
        {
            // Any previous connection is closed first, so opening again replaces the old link.
            CloseEthernetDevice();
            tcpClient = new TcpClient();
            try
            {
                DeviceIp = strIP;
                // A malformed address throws here, and the outer catch turns that into -1.
                IPAddress address = IPAddress.Parse(strIP);
                Ping ping = new Ping();
                // The host must answer a ping before any TCP attempt, so a host that drops ICMP
                // fails to open even if its TCP port is open.
                PingReply reply = ping.Send(address);
                if (reply.Status != IPStatus.Success)
                {
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, GalriToStatus.LookupCachedLabel(1664754758, 1, 3L));
                    return -1;
                }

                // Using BeginConnect and a wait handle keeps the connect wait to
                // DEF_TIMEOUT_CONNECTION milliseconds, not the system default.
                IAsyncResult connectResult = tcpClient.BeginConnect(address, iPort, null, null);
                bool success = connectResult.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(DEF_TIMEOUT_CONNECTION));
                // On timeout the method returns -1 but leaves tcpClient set, and the next
                // CloseEthernetDevice or the finalizer releases it.
                if (!success)
                {
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, ComPortUsb.Create(800649438, null, 6));
                    return -1;
                }

                // The wait handle also signals when a connect is refused, so Connected is what
                // tells success from failure.
                if (!tcpClient.Connected)
                {
                    try
                    {
                        tcpClient.Close();
                        tcpClient = null;
                    }
                    catch (Exception)
                    {
                    }
                    LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, GalriToStatus.LookupCachedString('å', typeof(ComPortSerial.ModemStatusFlags), 2, 2074027408));
                    return -1;
                }

                networkStream = tcpClient.GetStream();
                streamRead = new System.IO.StreamReader(networkStream);
                streamWrite = new System.IO.StreamWriter(networkStream);
            }
            catch (Exception ex)
            {
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, string.Concat(GalriToIOStatus.DecodeString(1334952626, 'z', 4), ex.Message, CommPortSettings.ResolveStringEntry(6, 291403554, '\u009F', 'â')));
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// The stream is flushed and closed before the client, then the reader and writer. Each
        /// Close sits in its own try so one failure does not stop the rest, and every field is set
        /// to null, which makes a repeat call do nothing.
        /// </summary>
        private void CloseEthernetDevice()
        {
            if (networkStream != null)
            {
                networkStream.Flush();
                try
                {
                    networkStream.Close();
                }
                catch (Exception)
                {
                }
                try
                {
                    networkStream = null;
                }
                catch (Exception)
                {
                }
            }
            if (tcpClient != null)
            {
                try
                {
                    tcpClient.Close();
                }
                catch (Exception)
                {
                }
                try
                {
                    tcpClient = null;
                }
                catch (Exception)
                {
                }
            }
            if (streamRead != null)
            {
                try
                {
                    streamRead.Close();
                }
                catch (Exception)
                {
                }
                try
                {
                    streamRead = null;
                }
                catch (Exception)
                {
                }
            }
            if (streamWrite != null)
            {
                try
                {
                    streamWrite.Close();
                }
                catch (Exception)
                {
                }
                try
                {
                    streamWrite = null;
                }
                catch (Exception)
                {
                }
            }
        }

        private int EthernetWrite(byte[] bBuffer)
        {
            // An empty buffer counts as success and never touches the stream.
            if (bBuffer.Length == 0)
            {
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, GalriToStatus.LookupCachedString(';', typeof(LandaBex.SupportedModels), 1, 2074027507));
                return 0;
            }
            try
            {
                // Any exception here, including a write timeout or a stream that was never opened,
                // comes back as -1.
                networkStream.Write(bBuffer, 0, bBuffer.Length);
            }
            catch (Exception ex)
            {
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, string.Concat(ComPortUsb.Create(800649464, null, 1), ex.Message, CommPortSettings.ResolveStringEntry(5, 291403553, 'ú', '\u008E')));
                return -1;
            }
            LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, string.Format(ComPortUsb.Create(800649449, null, 0), (uint)bBuffer.Length));
            return 0;
        }

        /// <summary>
        /// Polls DataAvailable until TimeoutRead milliseconds pass, then makes one Read call once
        /// data arrives. For example, with a 20 ms timeout and no data, bytesRead stays 0 and the
        /// result is -1 and null. Data that arrives in several TCP segments may need several calls.
        /// </summary>
        private byte[] EthernetRead(ref int iReturn)
        {
            iReturn = 0;
            byte[] buffer = new byte[MAXBUFFERSIZE];
            int bytesRead = 0;
            DateTime start = DateTime.Now;
            int timeout = TimeoutRead;
            try
            {
                while (true)
                {
                    TimeSpan elapsed = DateTime.Now - start;
                    if (CeComLayerException.GetTimeSpanMilliseconds(ref elapsed, 381, 343) >= timeout)
                    {
                        break;
                    }
                    if (networkStream.DataAvailable)
                    {
                        bytesRead = networkStream.Read(buffer, 0, buffer.Length);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, string.Concat(ComPortUsb.Create(800649234, null, 7), ex.Message, CommPortSettings.ResolveStringEntry(5, 291403553, 'F', '¢')));
                iReturn = -1;
                return null;
            }

            if (bytesRead == 0)
            {
                LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, CommPortSettings.ResolveStringEntry(2, 291403582, 'Ä', '\u0006'));
                iReturn = -1;
                return null;
            }

            // Trims the 64k scratch buffer down to the bytes actually received.
            byte[] result = new byte[bytesRead];
            Array.Copy(buffer, result, bytesRead);
            LogService.WriteLogEntry(LogWorker.GetCallerMethodName(), LogWorker.LevelError, string.Format(ComPortUsb.Create(800649272, null, 3), result.Length));
            return result.ToArray();
        }

        private void EthernetCleanRead()
        {
            if (networkStream == null)
            {
                return;
            }
            // Discards incoming data in 128-byte chunks under a short 50 ms read timeout, then
            // restores the caller's timeout. Draining ends when Read returns 0 or throws, and the
            // empty catch treats a throw as the end.
            byte[] buffer = new byte[128];
            int oldTimeout = TimeoutRead;
            // SetRTimeout also resets the write timeout to its default, and the restore afterwards
            // does the same.
            SetRTimeout(50, false);
            try
            {
                while (true)
                {
                    if (networkStream.Read(buffer, 0, 128) == 0)
                    {
                        break;
                    }
                    networkStream.Flush();
                }
            }
            catch
            {
            }
            SetRTimeout(oldTimeout, false);
        }

        /// <summary>
        /// Pushes out anything buffered in the writer; the method does nothing when no connection
        /// was built.
        /// </summary>
        private void EthernetCleanWrite()
        {
            if (streamWrite != null)
            {
                streamWrite.Flush();
            }
        }

        /// <summary>
        /// Pings the address kept from the last open attempt and reports true only on a successful
        /// reply; in every other case the result is false, never null. An open must have been
        /// attempted first so that DeviceIp is set.
        /// </summary>
        public override bool? IsDeviceOnline()
        {
            bool? result = false;
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952594, '\u0010', 5));
            IPAddress address = IPAddress.Parse(DeviceIp);
            Ping ping = new Ping();
            PingReply reply = ping.Send(address);
            if (reply.Status == IPStatus.Success)
            {
                result = true;
            }
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(8, 291403734, 'q', '½'));
            return result;
        }
        #endregion
    }
}
