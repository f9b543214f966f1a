/*
 * Holds the identifying data of one serial device (port name, symbolic link and native handle) and
 * copies it from one instance to another. It also supplies static one-call wrappers that pass
 * straight through to framework operations such as conversion, formatting, stream reads, native
 * memory copies, ping, reflection and interlocked exchange. The wrappers keep no state, and each
 * returns the framework call's result directly. Instances start empty with a zero handle until
 * setters or SetValues fill them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

namespace Custom.PP54SM.CommunicationPorts
{
	/// <summary>
	/// To save and retrieve the serial device.
	/// </summary>
	internal sealed class SerialDevice 
	{
		private string comPortName;
		private string symbolicLink;
		/// <summary>
		/// Stays IntPtr.Zero until a caller assigns it; nothing in this class opens or closes the
		/// handle.
		/// </summary>
		private IntPtr hdevice;

		public string ComPortName
		{
			get { return comPortName;}
			set { comPortName = value; }
		}

		public string SymbolicLink
		{
			get { return symbolicLink; }
			set { symbolicLink = value; }
		}

		public IntPtr Hdevice
		{
			get{ return hdevice; }
			set { hdevice = value; }
		}

		/// <summary>
		/// Starts with empty strings rather than null, so ComPortName and SymbolicLink can be read
		/// safely before any assignment.
		/// </summary>
		public SerialDevice()
		{
			SymbolicLink = "";
			ComPortName = "";
			Hdevice = IntPtr.Zero;
		}

		/// <summary>
		/// Copies all three fields; the handle is copied as a raw pointer value, so both instances
		/// then refer to the same native handle. A null serdev throws NullReferenceException.
		/// </summary>
		public void SetValues(SerialDevice serdev)
		{
			SymbolicLink = serdev.SymbolicLink;
			ComPortName = serdev.ComPortName;
			Hdevice = serdev.Hdevice;
		}

		[SecuritySafeCritical]
		internal static byte ConvertIntToByte(int s, short @as, char by)
		{
			// Convert.ToByte throws OverflowException outside 0 to 255, for example for 256.
			return Convert.ToByte(s);
		}

		[SecuritySafeCritical]
		internal static DateTime GetCurrentTime(short s, short @as)
		{
			return DateTime.Now;
		}

		[SecuritySafeCritical]
		internal static string FormatString<T0, T1>(T0 s, T1 @as, char by, short @do) where T0 : class
		{
			// s is cast to string and used as the format, with @as as its single {0} argument:
			// "COM{0}" with 3 gives "COM3".
			return string.Format((string)(object)s, (object)@as);
		}

		[SecuritySafeCritical]
		internal static TimeSpan GetElapsedTime(ref DateTime s, DateTime @as, int by, short @do)
		{
			// Returns s minus @as, so it is positive when @as is earlier: 10:00:05 minus 10:00:00
			// gives five seconds.
			return s.Subtract(@as);
		}

		[SecuritySafeCritical]
		internal static void SetStreamTimeouts<T0>(T0 s, int @as, int by, int @do) where T0 : Stream
		{
			// The same millisecond value is applied to both read and write timeouts.
			s.ReadTimeout = @as;
			s.WriteTimeout = @as;
		}

		[SecuritySafeCritical]
		internal static PingReply SendPing<T0, T1>(T1 s, T0 @as, short by, short @do) where T0 : IPAddress where T1 : Ping
		{
			return s.Send(@as);
		}

		[SecuritySafeCritical]
		internal static void CloseClient<T0>(T0 s, int @as, int by) where T0 : TcpClient
		{
			s.Close();
		}

		[SecuritySafeCritical]
		internal static void CopyToNative(byte[] s, int @as, IntPtr by, int @do, short @if, int @in)
		{
			// Copies @do bytes from index @as of s into native memory at by, which must have room
			// for them.
			Marshal.Copy(s, @as, by, @do);
		}

		[SecuritySafeCritical]
		internal static int ReadStream<T0>(T0 s, byte[] @as, int by, int @do, int @if, char @in) where T0 : Stream
		{
			// Returns the number of bytes actually read, which may be fewer than @do; 0 means end
			// of stream.
			return s.Read(@as, by, @do);
		}

		[SecuritySafeCritical]
		internal static string ExtractSubstring<T0>(T0 s, int @as, int by, int @do, char @if) where T0 : class
		{
			// Takes by characters starting at @as: "COM12" with 3 and 2 gives "12".
			return ((string)(object)s).Substring(@as, by);
		}

		[SecuritySafeCritical]
		internal static void CopyFromNative(IntPtr s, byte[] @as, int by, int @do, int @if, int @in)
		{
			// Copies @do bytes from native memory at s into @as, starting at index by.
			Marshal.Copy(s, @as, by, @do);
		}

		[SecuritySafeCritical]
		internal static string PtrToString(IntPtr s, int @as, short by)
		{
			return Marshal.PtrToStringAuto(s);
		}

		[SecuritySafeCritical]
		internal static ConstructorInfo GetConstructorInfo<T0>(T0 s, Type[] @as, short by, int @do) where T0 : Type
		{
			return s.GetConstructor(@as);
		}

		[SecuritySafeCritical]
		internal static Stream GetBaseStream<T0>(T0 s, char @as, short by) where T0 : BinaryReader
		{
			return s.BaseStream;
		}

		[SecuritySafeCritical]
		internal static string DecodeBytes<T0>(T0 s, byte[] @as, short by, short @do) where T0 : Encoding
		{
			return s.GetString(@as);
		}

		[SecuritySafeCritical]
		internal static object[] GetCustomAttributeList<T0, T1>(T0 s, T1 @as, bool by, int @do, short @if) where T0 : MemberInfo where T1 : Type
		{
			return s.GetCustomAttributes(@as, by);
		}

		[SecuritySafeCritical]
		internal static int CompareExchangeValue(ref int s, int @as, int by, char @do, char @if)
		{
			// Stores @as only if s equals by, and returns the prior value either way: with s 0,
			// @as 1 and by 0, s becomes 1 and 0 is returned.
			return Interlocked.CompareExchange(ref s, @as, by);
		}

		[SecuritySafeCritical]
		internal static string ConcatText<T0, T1>(T0 s, T1 @as, int by, char @do)
		{
			return string.Concat((object)s, (object)@as);
		}

		[SecuritySafeCritical]
		internal static bool ResetEvent<T0>(T0 s, char @as, int by) where T0 : EventWaitHandle
		{
			return s.Reset();
		}

		[SecuritySafeCritical]
		internal static StackFrame GetStackFrame<T0>(T0 s, int @as, int by, char @do) where T0 : StackTrace
		{
			return s.GetFrame(@as);
		}

		[SecuritySafeCritical]
		internal static string GetTypeFullName<T0>(T0 s, int @as, short by) where T0 : Type
		{
			return s.FullName;
		}

		[SecuritySafeCritical]
		internal static object GetWorkArgument<T0>(T0 s, int @as, int by) where T0 : DoWorkEventArgs
		{
			return s.Argument;
		}
	}
}
