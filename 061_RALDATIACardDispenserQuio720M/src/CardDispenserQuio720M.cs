/*
 * Drives a serial card dispenser through a ComPortReader. SendCommand frames each two-letter
 * command as STX, command, ETX, an XOR checksum and a trailing 0x05, then waits up to
 * OperationTimeOut for a reply. Incoming chunks are appended to _readData by HandleReceivedData.
 * The CheckReadTimeOut loop completes the pending _taskCompletionSource once the line has been
 * quiet for 500 ms. _writeLock lets only one command at a time own the shared completion source.
 * Status replies are mapped twice, once to a dispenser status and once to a card position.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Xml.Serialization;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.CardDispenser.Quio720M;

/// <summary>
/// Exported through MEF so the device manager can discover the device by Id and create the Quio720M
/// type.
/// </summary>
[Export(typeof(IDeviceType))]
public class Quio720MType : IDeviceType
{
	public Guid Id => new("D18FA4D8-B8DF-4376-924E-52DF5E029998");
	public Type Type => typeof(Quio720M);
}

public class Options : CardDispenserOptions
{
	/// <summary>
	/// Stored as XML attributes when the options are serialized.
	/// </summary>
	[XmlAttribute]
	public string? PortName { get; set; }

	[XmlAttribute]
	public string? PortCaptionMask { get; set; }
}

public class Quio720M : CardDispenserDevice<Options>
{
	private readonly ComPortReader _comPortReader;
	private TaskCompletionSource<string>? _taskCompletionSource;
	private string? _readData;
	private const int OperationTimeOut = 2000;
	private const int SerialPortBaudRate = 9600;
	/// <summary>
	/// Held for the whole send-and-wait in SendCommand, so replies cannot be matched to the wrong
	/// command.
	/// </summary>
	private readonly SemaphoreSlim _writeLock = AsyncLock.CreateLockObject();
	private readonly Logger _logger = LogManager.GetCurrentClassLogger();
	/// <summary>
	/// Starts at MinValue, so the first pass of CheckReadTimeOut skips the quiet-period wait.
	/// </summary>
	private DateTime _lastCharRead = DateTime.MinValue;

	public override string ManufacturerName => "Quio";
	public override string ModelName => "720M";

	/// <summary>
	/// The reader calls CheckDevice to probe the port and HandleReceivedData for each received
	/// chunk. The timeout loop starts here and exits only if it throws.
	/// </summary>
	public Quio720M(IDeviceManager deviceManager) : base(deviceManager)
	{
		_comPortReader = new ComPortReader
		{
			Check = CheckDevice,
			ReadHandler = HandleReceivedData
		};

		Task.Run(CheckReadTimeOut);
	}

	protected override async Task<DeviceOperationResult> InitializeImplementation()
	{
		// The port settings must be applied before Initialize, and base initialization runs only
		// if the port initialized.
		_comPortReader.PortName = Options.PortName;
		_comPortReader.PortCaptionMask = Options.PortCaptionMask;
		_comPortReader.BaudRate = SerialPortBaudRate;
		_comPortReader.BarcodeSplitters = Array.Empty<string>();

		var res = await _comPortReader.Initialize();
		if (!res.IsSuccessful)
		{
			return res;
		}

		return await base.InitializeImplementation();
	}

	protected override async Task<DeviceOperationResult> CheckInt()
	{
		// Checks that the port is open before the base checks run.
		var isInitialized = _comPortReader.IsPortOpened();
		if (!isInitialized.IsSuccessful)
		{
			return isInitialized;
		}

		return await base.CheckInt();
	}

	public override async Task<DeviceOperationResult> TakeCardInImplementation()
	{
		return await MoveCardToBin();
	}

	protected override async Task<DeviceOperationResult> TakeCardOutImplementation()
	{
		return await DispenseCard();
	}

	protected override async Task<DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>> CheckDeviceStateImplementation()
	{
		var res = await GetDeviceState();
		if (res.IsSuccessful)
		{
			// Both mappings read the same code: "800" gives Ok with the card on roller A, while
			// "200" gives CardInGuaranty with an Unknown position.
			return new DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>((MapStatus(res.Data), MapCardPosition(res.Data)), true);
		}

		return new DeviceOperationResult<(CardDispenserStatus, CardDispenserCardStatus)>(false, "Error get device state. Message: " + res.Message);
	}

	private CardDispenserStatus MapStatus(string status)
	{
		// Any code not listed, including any response with extra characters, maps to Unknown.
		return status switch
		{
			"200" => CardDispenserStatus.CardInGuaranty,
			"020" => CardDispenserStatus.EmptyContainer1,
			"100" => CardDispenserStatus.EmptyContainer2,
			"008" => CardDispenserStatus.CardPositionError,
			"010" => CardDispenserStatus.DispenserError,
			"001" => CardDispenserStatus.CardInGuaranty,
			"800" or "400" or "004" or "002" or "000" => CardDispenserStatus.Ok,
			_ => CardDispenserStatus.Unknown
		};
	}

	private CardDispenserCardStatus MapCardPosition(string status)
	{
		return status switch
		{
			"800" => CardDispenserCardStatus.OnRollerA,
			"004" => CardDispenserCardStatus.OnRollerB,
			"002" => CardDispenserCardStatus.OnRollerC,
			"010" or "008" or "100" or "000" => CardDispenserCardStatus.NoCard,
			_ => CardDispenserCardStatus.Unknown
		};
	}

	/// <summary>
	/// Used as the reader's probe: a device counts as found only when it answers GV with a valid
	/// framed reply.
	/// </summary>
	private async Task<DeviceOperationResult> CheckDevice()
	{
		var res = await GetDeviceVersion();
		if (res.IsSuccessful)
		{
			_logger.Info("Found device. Version: " + res.Data);
		}

		return res;
	}

	private async Task<DeviceOperationResult<string>> GetDeviceState()
	{
		return await SendCommand("RF", "SF");
	}

	private async Task<DeviceOperationResult<string>> GetDeviceVersion()
	{
		return await SendCommand("GV", "GV");
	}

	protected override async Task<DeviceOperationResult> RepositionCardToRead()
	{
		_logger.Info("Move card to read.");
		// A null expected response means success needs only the 6 acknowledgement byte.
		var result = await SendCommand("DH", null);
		return result;
	}

	private async Task<DeviceOperationResult> MoveCardToBin()
	{
		_logger.Info("Move card to bin.");
		var result = await SendCommand("CP", null);
		return result;
	}

	private async Task<DeviceOperationResult> DispenseCard()
	{
		_logger.Info("Dispense card.");
		var result = await SendCommand("DC", null);
		return result;
	}

	private void HandleReceivedData(string receivedData)
	{
		// If the buffer grows past 1000 characters it is discarded, and that partial reply is
		// lost.
		_readData += receivedData;
		if (_readData.Length > 1000)
			_readData = null;

		_lastCharRead = DateTime.Now;
	}

	private async void CheckReadTimeOut()
	{
		try
		{
			while (true)
			{
				// Waits until 500 ms pass with no new characters, which treats the buffer as one
				// complete reply.
				while ((DateTime.Now - _lastCharRead).TotalMilliseconds < 500)
					await Task.Delay(100);

				if (_readData is not null)
				{
					var tcs = _taskCompletionSource;
					// Data that arrives while no command is waiting is logged nowhere and is
					// dropped.
					if (tcs?.Task is { IsCompleted: false })
					{
						_logger.Trace("Handle: " + _readData);
						tcs.TrySetResult(_readData);
					}

					_readData = null;
				}

				await Task.Delay(1000);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "CheckReadTimeOut error");
		}
	}

	private async Task<DeviceOperationResult<string>> SendCommand(string command, string? expectedResponse)
	{
		// The frame and the response parsing assume a two-letter command code.
		if (command.Length != 2)
		{
			return new DeviceOperationResult<string>(false, "Wrong command format.");
		}

		return await AsyncLock.Lock(_writeLock, async () =>
		{
			try
			{
				// A waiter left pending is released with an empty string, which fails its length
				// check.
				if (_taskCompletionSource?.Task is { IsCompleted: false })
				{
					_taskCompletionSource.SetResult("");
				}

				_taskCompletionSource = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
				var data = "\x02" + command + "\x03";
				// XOR checksum over STX, command and ETX: for "RF", 0x02^0x52^0x46^0x03 gives
				// 0x15.
				var res = _comPortReader.Write(data + Crc(data) + "\x05");
				if (!res.IsSuccessful)
				{
					var message = "Error write command " + command + ": " + res.Message;
					SetState(DeviceState.Error, message, null);
					_logger.Error(message);
					_taskCompletionSource = null;
					return new DeviceOperationResult<string>("", false, res.Message, null, res.FailReason);
				}

				// A timeout returns failure without setting the device to the Error state, unlike
				// the other failures.
				if (await Task.WhenAny(_taskCompletionSource.Task, Task.Delay(OperationTimeOut)) != _taskCompletionSource.Task)
				{
					_taskCompletionSource = null;
					return new DeviceOperationResult<string>(false, "Receive confirmation timeout.");
				}

				var receivedDataWithCrc = await _taskCompletionSource.Task;
				_taskCompletionSource = null;

				// The && binds first, so a reply of four characters or fewer fails only when data
				// is expected, and an empty reply always fails.
				if (receivedDataWithCrc.Length <= 4 && !string.IsNullOrEmpty(expectedResponse) || receivedDataWithCrc.Length < 1)
				{
					return SetDeviceError($"Minimum response length 4. Response: {receivedDataWithCrc}");
				}

				if (receivedDataWithCrc[0] != 6)
				{
					return SetDeviceError("Wrong response first char (ASK).");
				}

				if (string.IsNullOrEmpty(expectedResponse))
				{
					return new DeviceOperationResult<string>("", true);
				}

				// STX
				if (receivedDataWithCrc[1] != 2)
				{
					return SetDeviceError("Wrong response second char (0x02).");
				}

				// For a reply of 0x06, STX, "SF800", ETX, CRC, this keeps STX through ETX, the
				// same span the checksum was computed over.
				string? receivedData = receivedDataWithCrc[1..^1];
				if (Crc(receivedData) != receivedDataWithCrc[^1])
				{
					return SetDeviceError("Wrong CRC.");
				}

				// remove stx and etx
				receivedData = receivedData[1..^1];
				if (!receivedData.StartsWith(expectedResponse))
				{
					return SetDeviceError($"Error response to command {command}. Response: {receivedData}");
				}

				// Strips the echoed prefix, so "SF800" becomes "800".
				receivedData = receivedData.Length > expectedResponse.Length ? receivedData[expectedResponse.Length..] : "";
				return new DeviceOperationResult<string>(receivedData, true);
			}
			catch (Exception e)
			{
				_logger.Fatal(e, "!!!: " + e.Message);
				return new DeviceOperationResult<string>(false, e.Message);
			}
		});
	}

	/// <summary>
	/// Marks the device as Error, logs the message and returns a failed result, so each protocol
	/// error surfaces in all three places.
	/// </summary>
	private DeviceOperationResult<string> SetDeviceError(string message)
	{
		SetState(DeviceState.Error, message, null);
		_logger.Error(message);
		return new DeviceOperationResult<string>(false, message);
	}

	private char Crc(string data)
	{
		var crc = 0;
		foreach (var c in data)
		{
			// XOR makes the result independent of character order and keeps it within one byte for
			// single-byte input.
			crc ^= c;
		}

		return (char)crc;
	}

	public override async Task<DeviceOperationResult> Release()
	{
		// Closes the port before the base release runs.
		_comPortReader?.Close();

		return await base.Release();
	}
}
