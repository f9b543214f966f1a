/*
 * Holds one USB device's identity (vendor and product IDs, serial number, interface position,
 * symbolic link) and its separate write and read handles. The constructor sets the text fields
 * from GalriToIOStatus.DecodeString and clears both handles. SetValues copies a whole instance
 * onto another.
 */
using System;
using System.Windows;
namespace Custom.PP54SM.CommunicationPorts
{
    internal sealed partial class USBDevice
	{
		
		public string Vid
		{
			get;
			set;
		}

		
		public string Pid
		{
			get;
			set;
		}

		
		public string SN
		{
			get;
			set;
		}

		
		public bool Multinterface
		{
			get;
			set;
		}

		
		public string MiPos
		{
			get;
			set;
		}

		
		public string SymbolicLink
		{
			get;
			set;
		}

		
		public IntPtr HWrite
		{
			get;
			set;
		}

		
		public IntPtr HRead
		{
			get;
			set;
		}

		
		public USBDevice()
		{
			this.Vid = GalriToIOStatus.DecodeString(1334952506, '\u0093', 2);
            this.Pid = GalriToIOStatus.DecodeString(1334952508, '%', 4);
            this.SN = GalriToIOStatus.DecodeString(1334952507, '\u00CD', 3);
			this.Multinterface = false;
            this.MiPos = GalriToIOStatus.DecodeString(1334952507, '\u00F3', 3);
            this.SymbolicLink = GalriToIOStatus.DecodeString(1334952496, '\u00C3', 8);
			// Both handles stay IntPtr.Zero until a caller assigns them.
			this.HWrite = IntPtr.Zero;
			this.HRead = IntPtr.Zero;
		}

		
		/// <summary>
		/// Copies all eight properties, handles included, so both instances then hold the same
		/// handle values. A null usbdev throws NullReferenceException on the first read.
		/// </summary>
		public void SetValues(USBDevice usbdev)
		{
			this.Vid = usbdev.Vid;
			this.Pid = usbdev.Pid;
			this.SN = usbdev.SN;
			this.Multinterface = usbdev.Multinterface;
			this.MiPos = usbdev.MiPos;
			this.SymbolicLink = usbdev.SymbolicLink;
			this.HWrite = usbdev.HWrite;
			this.HRead = usbdev.HRead;
		}

	}
}
