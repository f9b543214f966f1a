// Stand-in for the 027 Migra LED display (microSYST): TCP telegrams "@<address>S<len>:<text>," set a line
// (heard as "<address>:<text>"); "@<address>S," asks for it and is answered with the same telegram.
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Devices.Stubs;

public sealed class MigraDisplay : TcpStandIn
{
    private static readonly Regex Telegram = new(@"@(?<a>\d+)S((?<len>\d+):)?", RegexOptions.Compiled);
    private readonly Dictionary<int, string> _lines = new();
    private string _pending = string.Empty;

    protected override async Task Received(NetworkStream stream, string data)
    {
        _pending += data;
        while (true)
        {
            var m = Telegram.Match(_pending);
            if (!m.Success) return;
            var address = int.Parse(m.Groups["a"].Value);
            var start = m.Index + m.Length;
            if (!m.Groups["len"].Success)
            {
                if (_pending.Length <= start) return;
                _pending = _pending[(start + 1)..];
                var text = _lines.GetValueOrDefault(address, string.Empty);
                await Send(stream, $"@{address}S{text.Length}:{text},");
                continue;
            }

            var len = int.Parse(m.Groups["len"].Value);
            if (_pending.Length < start + len + 1) return;
            _lines[address] = _pending.Substring(start, len);
            _pending = _pending[(start + len + 1)..];
            Hear($"{address}:{_lines[address]}");
        }
    }
}
