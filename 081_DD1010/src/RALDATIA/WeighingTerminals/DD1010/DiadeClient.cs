/*
 * Speaks a line-based ASCII command protocol to a weighing terminal over one TCP connection opened
 * in the constructor. Each public method sends a two-letter command ended by CR through SendRaw
 * and reads CRLF-terminated replies through ReadRaw. Replies are matched to commands only by
 * order, so calls on one instance must not overlap. Weight replies are handed to the XB and MP
 * parsers, while the client itself checks only fixed confirmations and reply length.
 */
using NLog;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.WeighingTerminals.DD1010.Parsers;

namespace RALDATIA.WeighingTerminals.DD1010
{
    public sealed class DiadeClient: IAsyncDisposable
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly TimeSpan _timeout;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Connects synchronously, so construction blocks and throws if the connection fails; the
        /// timeout, 2 seconds when omitted, limits every later read and write.
        /// </summary>
        public DiadeClient(string ip, int port = 6001, TimeSpan? timeout = null)
        {
            _timeout = timeout ?? TimeSpan.FromSeconds(2);

            _client = new TcpClient();
            _client.Connect(ip, port);

            _stream = _client.GetStream();
            _stream.ReadTimeout = (int)_timeout.TotalMilliseconds;
            _stream.WriteTimeout = (int)_timeout.TotalMilliseconds;
        }

        private async Task SendRaw(string telegram)
        {
            _logger.Trace("Send: " + telegram);
            var data = Encoding.ASCII.GetBytes(telegram + "\r");
            using var writeCts = new CancellationTokenSource(_timeout);
            await _stream.WriteAsync(data, 0, data.Length, writeCts.Token);
        }

        private async Task<string> ReadRaw()
        {
            // One token spans the whole reply, so the timeout limits the full line rather than
            // each byte.
            using var readCts = new CancellationTokenSource(_timeout);
            var buffer = new byte[512];
            // Every reply ends with CRLF. Reading a byte at a time up to the LF joins a reply split
            // across TCP segments and leaves a reply that follows it in the same segment unread.
            int n = 0, read;
            do
            {
                read = await _stream.ReadAsync(buffer, n, 1, readCts.Token);
                n += read;
            } while (read > 0 && buffer[n - 1] != '\n' && n < buffer.Length);
            var res = Encoding.ASCII.GetString(buffer, 0, n);
            _logger.Trace($"Receive {res.Length}: " + res);
            return res;
        }

        public async Task<bool> GetStatus()
        {
            await SendRaw("XZ");
            var res = await ReadRaw();
            // Only the length is checked: a six-character reply, CRLF included, counts as a good
            // status whatever it says.
            if (res.Length != 6)
            {
                return false;
            }

            return true;
        }

        public async Task<bool> Tare()
        {
            await SendRaw("AZ");
            var res = await ReadRaw();
            if (res != "OK\r\n")
            {
                return false;
            }

            return true;
        }

        public async Task<XbResponse> GetWeigh()
        {
            await SendRaw("XB");
            var res = await ReadRaw();
            return XbPacketParser.Parse(res);
        }

        public async Task<MpResponse> GetRegisteredWeigh()
        {
            await SendRaw("MP");
            var res = await ReadRaw();
            if (res != "OK\r\n")
            {
                return MpResponse.NotValid("Error read confirmation.");
            }
            // The data line follows the OK and is acknowledged with ACK before it is parsed, even
            // if parsing then fails.
            res = await ReadRaw();
            await SendRaw(((char)0x06).ToString());
            return MpPacketParser.Parse(res);
        }

        public async ValueTask DisposeAsync()
        {
            await _stream.DisposeAsync();
            _client.Dispose();
        }
    }
}
