using Custom.PP54SM.CommunicationPorts;

namespace Custom.PP54SM.Communication
{
	/// <summary>
	/// This class is where we store the settings used for communication and then used by targets.
	/// </summary>
	internal sealed partial class CommPortSettings
	{
		
		/// <summary>
		/// Holds data about selected COM port type.
		/// </summary>
		private ComPort.COMMPORTTYPE commPortType = ComPort.COMMPORTTYPE.NONE;
		
		/// <summary>
		/// Holds data about COM port name
		/// </summary>
		private string commPortName;
		
		/// <summary>
		/// The COM port speed
		/// </summary>
		private uint comPortBaudRate;
		
		/// <summary>
		/// Full name of the USB port (Class XXXX, Device Name YYYYY) = Bus Reported Device Description.
		/// </summary>
		private string usbPortCompleteName;
		
		/// <summary>
		/// Holds the IP number when using Ethernet connection.
		/// </summary>
		private string ethernetPortIpAddress;
		
		/// <summary>
		/// Holds the port number (tcp or udp) when using Ethernet connection.
		/// </summary>
		private uint ethernetPortIpPort;
		
		/// <summary>
		/// Result of the last validity check.
		/// </summary>
		private bool isValid = false;
		
		/// <summary>
		/// Handles the 'CommPortType' property.  This property holds data about selected COM port type.
		/// </summary>
		/// <value>The type of the communication port.</value>
		public ComPort.COMMPORTTYPE CommPortType 
		{
			get
			{
				return this.commPortType;
			}
			// No checking is done on assignment; only IsValid looks at the values, and only for
			// the fields that belong to the chosen type.
			set
			{ this.commPortType = value; }
		}
		
		/// <summary>
		/// Handles the 'CommComPortName' property. This property holds the COM port name.
		/// </summary>
		/// <value>The name of the communication COM port.</value>
		public string CommComPortName 
		{
			get
			{
				return this.commPortName;
			}
			set
			{ this.commPortName = value; }
		}
		
		/// <summary>
		/// Handles the 'ComPortBaudRate' property. This property holds the COM port communication speed (baud rate).
		/// </summary>
		/// <value>The COM port baud rate.</value>
		public uint ComPortBaudRate 
		{
			get
			{
				return this.comPortBaudRate;
			}
			set
			{ this.comPortBaudRate = value; }
		}
		
		/// <summary>
		/// Handles the 'UsbPortCompleteName' property.  This property holds data about full name of USB device (Bus Reported Device Description)
		/// </summary>
		/// <value>The complete name of the USB port.</value>
		public string UsbPortCompleteName 
		{
			get
			{
				return this.usbPortCompleteName;
			}
			set
			{ this.usbPortCompleteName = value; }
		}
		
		/// <summary>
		/// Handles the 'EthPortIPAddress' property. This property holds the IP number when using Ethernet connection.
		/// </summary>
		/// <value>The ethernet port IP address.</value>
		public string EthPortIPAddress 
		{
			get
			{
				return this.ethernetPortIpAddress;
			}
			set
			{ this.ethernetPortIpAddress = value; }
		}
		
		/// <summary>
		/// Handles the 'EthPortIPPort' property. This property holds the port number (tcp or udp) when using Ethernet connection.
		/// </summary>
		/// <value>The ethernet port IP port.</value>
		public uint EthPortIPPort 
		{
			get
			{
				return this.ethernetPortIpPort;
			}
			set
			{ this.ethernetPortIpPort = value; }
		}
		
		/// <summary>
		/// Indicates if selected values are acceptables
		/// </summary>
		/// <returns>True is the assigned values have supported values</returns>
		public bool IsValid 
		{
			get
			{
				// Recomputed on every read and stored, so the field always holds the result of the
				// latest check; a stale value is never returned.
				this.isValid = false;
				// Any type without a case, NONE included, falls through with the flag still false,
				// so a fresh instance reports invalid.
				switch (this.commPortType) {
					case ComPort.COMMPORTTYPE.SERIAL:
						// Baud rate is not checked, so a named port with a speed of 0 still
						// passes. Null and empty names both fail.
						if (!string.IsNullOrEmpty(CommComPortName)) {
							this.isValid = true;
						}
						break;
					case ComPort.COMMPORTTYPE.ETHERNET:
						// Only the address is checked here: a port number of 0 still counts as
						// valid, and the text is not parsed as an address.
						if (!string.IsNullOrEmpty(EthPortIPAddress)) {
							this.isValid = true;
						}
						break;
					case ComPort.COMMPORTTYPE.USB:
						// Settings for the other connection types are ignored, so values left over
						// from a previous type never affect the result.
						if (!string.IsNullOrEmpty(UsbPortCompleteName)) {
							this.isValid = true;
						}
						break;
				}
				return this.isValid;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CommPortSettings"/> class.
		/// </summary>
		public CommPortSettings()
		{
		}
	}
}
