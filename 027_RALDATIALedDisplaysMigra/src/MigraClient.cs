/*
 * Speaks an ASCII telegram protocol over one TCP connection opened in the constructor. WriteString
 * and ReadString build "@address S" telegrams and pass them to SendRaw. SendRaw writes under a
 * timeout and, for reads only, waits for one reply. Disposing closes the stream and the socket.
 */
using NLog;
using System.Net.Sockets;
using System.Text;

namespace RALDATIA.LedDisplays.Migra;

public sealed class MigraClient : IAsyncDisposable
{
    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private readonly TimeSpan _timeout;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public MigraClient(string ip, int port = 10001, TimeSpan? timeout = null)
    {
        _timeout = timeout ?? TimeSpan.FromSeconds(2);
        _client = new TcpClient();
        _client.Connect(ip, port);
        _stream = _client.GetStream();
        // The timeout defaults to two seconds and covers both blocking stream calls and, through
        // the cancellation tokens in SendRaw, the async ones.
        _stream.ReadTimeout = (int)_timeout.TotalMilliseconds;
        _stream.WriteTimeout = (int)_timeout.TotalMilliseconds;
    }

    private async Task<string?> SendRaw(string telegram, bool read)
    {
        _logger.Trace("Send: " + telegram);

        byte[] data = Encoding.ASCII.GetBytes(telegram);

        using var writeCts = new CancellationTokenSource(_timeout);
        await _stream.WriteAsync(data, 0, data.Length, writeCts.Token);

        if (!read)
        {
            return null;
        }

        using var readCts = new CancellationTokenSource(_timeout);
        byte[] buffer = new byte[512];

        // Takes whatever a single read returns, at most 512 bytes, with no check for a complete
        // reply.
        int n = await _stream.ReadAsync(buffer, 0, buffer.Length, readCts.Token);

        string res = Encoding.ASCII.GetString(buffer, 0, n).Trim();

        _logger.Trace("Receive: " + res);
        return res;
    }

    public async Task WriteString(int address, string value)
    {
        int len = value.Length;
        // The length prefix counts characters; for example, address 3 with "HELLO" gives
        // "@3S5:HELLO,".
        string cmd = $"@{address}S{len}:{value},";
        await SendRaw(cmd, false);
    }

    public async Task<string?> ReadString(int address)
    {
        string cmd = $"@{address}S,";
        string? read = await SendRaw(cmd, true);
        return read;
    }

    public async ValueTask DisposeAsync()
    {
        // The stream is closed before the client that owns it.
        await _stream.DisposeAsync();
        _client.Dispose();
    }
}
