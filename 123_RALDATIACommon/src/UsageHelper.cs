using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RALDATIA.Common;

/// <summary>
/// Reads CPU load, memory and uptime from the system: Windows through kernel32, other systems
/// through /proc. CPU load is measured between two calls, so the first call gives null.
/// </summary>
public class UsageHelper
{
	private (ulong Idle, ulong Total)? _lastCpuTimes;

	/// <summary>
	/// Percent of CPU time spent busy since the previous call; null when not readable yet.
	/// </summary>
	public float? GetCpuUsage()
	{
		var times = ReadCpuTimes();
		if (times == null)
			return null;

		var last = _lastCpuTimes;
		_lastCpuTimes = times;
		if (last == null || times.Value.Total <= last.Value.Total)
			return null;

		var total = times.Value.Total - last.Value.Total;
		var idle = times.Value.Idle - last.Value.Idle;
		return (float)(100.0 * (total - idle) / total);
	}

	public long GetPhysicalMemorySize()
	{
		return ReadMemory().Total;
	}

	public long GetUsedPhysicalMemorySize()
	{
		var memory = ReadMemory();
		return memory.Total - memory.Available;
	}

	public long? GetCurrentProcessMemoryUsage()
	{
		using var process = Process.GetCurrentProcess();
		return process.WorkingSet64;
	}

	public TimeSpan GetSystemUpTime()
	{
		return TimeSpan.FromMilliseconds(Environment.TickCount64);
	}

	private static (ulong Idle, ulong Total)? ReadCpuTimes()
	{
		if (OperatingSystem.IsWindows())
		{
			if (!GetSystemTimes(out var idle, out var kernel, out var user))
				return null;
			// Kernel time includes idle time.
			return (idle, kernel + user);
		}

		if (!File.Exists("/proc/stat"))
			return null;

		// "cpu  user nice system idle iowait irq softirq steal ..."
		var fields = File.ReadLines("/proc/stat").First().Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.Skip(1).Take(8).Select(ulong.Parse).ToArray();
		return (fields[3] + fields[4], fields.Aggregate(0UL, (sum, x) => sum + x));
	}

	private static (long Total, long Available) ReadMemory()
	{
		if (OperatingSystem.IsWindows())
		{
			var status = new MEMORYSTATUSEX { dwLength = (uint)Marshal.SizeOf<MEMORYSTATUSEX>() };
			if (GlobalMemoryStatusEx(ref status))
				return ((long)status.ullTotalPhys, (long)status.ullAvailPhys);
		}
		else if (File.Exists("/proc/meminfo"))
		{
			// Values are in kB: "MemTotal:  16318412 kB".
			var values = File.ReadLines("/proc/meminfo")
				.Select(l => l.Split(':'))
				.Where(p => p.Length == 2)
				.ToDictionary(p => p[0], p => long.Parse(p[1].Trim().Split(' ')[0]) * 1024);
			return (values["MemTotal"], values.TryGetValue("MemAvailable", out var available) ? available : values["MemFree"]);
		}

		var total = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
		return (total, total);
	}

	[DllImport("kernel32.dll", SetLastError = true)]
	private static extern bool GetSystemTimes(out ulong idleTime, out ulong kernelTime, out ulong userTime);

	[StructLayout(LayoutKind.Sequential)]
	private struct MEMORYSTATUSEX
	{
		public uint dwLength;
		public uint dwMemoryLoad;
		public ulong ullTotalPhys;
		public ulong ullAvailPhys;
		public ulong ullTotalPageFile;
		public ulong ullAvailPageFile;
		public ulong ullTotalVirtual;
		public ulong ullAvailVirtual;
		public ulong ullAvailExtendedVirtual;
	}

	[DllImport("kernel32.dll", SetLastError = true)]
	private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
}
