// Stand-in plumbing for the serial device stand-ins (not a device itself): a pseudo-terminal pair plays the
// serial cable. The driver opens PortName (the slave end, /dev/pts/N); the stand-in reads and writes the master end.
using System.Runtime.InteropServices;
using System.Text;

namespace Devices.Stubs;

public sealed class SerialLine : IDisposable
{
    private const int O_RDWR = 2, O_NOCTTY = 0x100, POLLIN = 1, TCSANOW = 0;

    [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
    [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int ptsname_r(int fd, byte[] buf, nuint len);
    [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
    [DllImport("libc", SetLastError = true)] private static extern int close(int fd);
    [DllImport("libc", SetLastError = true)] private static extern nint read(int fd, byte[] buf, nuint count);
    [DllImport("libc", SetLastError = true)] private static extern nint write(int fd, byte[] buf, nuint count);
    [DllImport("libc", SetLastError = true)] private static extern int poll(ref PollFd fds, nuint nfds, int timeout);
    [DllImport("libc", SetLastError = true)] private static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc", SetLastError = true)] private static extern int tcsetattr(int fd, int action, byte[] termios);
    [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);

    [StructLayout(LayoutKind.Sequential)]
    private struct PollFd { public int Fd; public short Events; public short Revents; }

    private readonly int _master;
    private readonly int _slave;
    private volatile bool _closed;
    private readonly Thread _reader;

    /// <summary>The end the driver opens: its PortName option.</summary>
    public string PortName { get; }

    /// <summary>Bytes the driver wrote, as they arrive.</summary>
    public event Action<byte[]> Received;

    public SerialLine()
    {
        _master = posix_openpt(O_RDWR | O_NOCTTY);
        if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
            throw new IOException($"posix_openpt failed: {Marshal.GetLastPInvokeError()}");
        var name = new byte[128];
        ptsname_r(_master, name, (nuint)name.Length);
        PortName = Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));
        // The stand-in holds the slave open in raw mode, so the line stays up (and echoes nothing) while the
        // driver closes and reopens its port.
        _slave = open(PortName, O_RDWR | O_NOCTTY);
        var termios = new byte[256];
        tcgetattr(_slave, termios);
        cfmakeraw(termios);
        tcsetattr(_slave, TCSANOW, termios);
        _reader = new Thread(ReadLoop) { IsBackground = true, Name = "SerialLine " + PortName };
        _reader.Start();
    }

    public void Write(byte[] data)
    {
        if (!_closed) write(_master, data, (nuint)data.Length);
    }

    public void Write(string text) => Write(Encoding.ASCII.GetBytes(text));

    private void ReadLoop()
    {
        var buffer = new byte[4096];
        while (!_closed)
        {
            var fd = new PollFd { Fd = _master, Events = POLLIN };
            if (poll(ref fd, 1, 100) <= 0 || (fd.Revents & POLLIN) == 0) continue;
            var n = read(_master, buffer, (nuint)buffer.Length);
            if (n > 0) Received?.Invoke(buffer[..(int)n]);
        }
    }

    public void Dispose()
    {
        if (_closed) return;
        _closed = true;
        _reader.Join(1000);
        close(_slave);
        close(_master);
    }
}

/// <summary>Splits what the driver writes into lines ending in one of the given terminators.</summary>
public sealed class LineSplitter(Action<string> onLine, params char[] terminators)
{
    private readonly StringBuilder _buffer = new();

    public void Add(byte[] data)
    {
        foreach (var c in Encoding.ASCII.GetString(data))
        {
            if (Array.IndexOf(terminators, c) < 0) { _buffer.Append(c); continue; }
            if (_buffer.Length == 0) continue;
            var line = _buffer.ToString();
            _buffer.Clear();
            onLine(line);
        }
    }
}
