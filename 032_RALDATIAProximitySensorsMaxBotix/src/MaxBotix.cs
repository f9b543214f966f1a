/*
 * Reads distance readings from a serial port and reports whether an object is within a configured
 * distance. A ComPortReader is set to 57600 baud, 8 data bits, no parity and one stop bit, and
 * passes each received line to HandleReceivedData. That handler parses the number, compares it
 * with Options.CheckDistance and caches the result, which GetObjectNearbyPresent then returns.
 * CheckInt fails when the port is closed or no line has arrived for over 5 seconds.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.ProximitySensors.MaxBotix;

public class MaxBotix : ProximitySensor<Options>
{
   private const StopBits SerialPortStopBits = StopBits.One;

   private const int SerialPortDataBits = 8;

   private const Parity SerialPortParity = Parity.None;

   private const int SerialPortBaudRate = 57600;

   /// <summary>
   /// Created with HandleReceivedData as its callback, but port settings are only applied during
   /// initialization.
   /// </summary>
   private readonly ComPortReader _comPortReader;

   /// <summary>
   /// Every received line updates this, even lines too short to parse, so it measures link activity
   /// and not valid readings.
   /// </summary>
   private DateTime _lastDataReceived;

   private readonly Logger _logger;

   public override string ManufacturerName => "MaxBotix";

   public override string ModelName => "Generic";

   public MaxBotix()
   {
      _logger = LogManager.GetCurrentClassLogger();
      _comPortReader = new ComPortReader { ReadHandler = HandleReceivedData };
   }

   protected override async Task<DeviceOperationResult> InitializeImplementation()
   {
      // The settings are assigned before Initialize is called so that the reader uses them.
      _comPortReader.PortName = Options.PortName;
      _comPortReader.PortCaptionMask = Options.PortCaptionMask;
      _comPortReader.BaudRate = SerialPortBaudRate;
      _comPortReader.StopBits = SerialPortStopBits;
      _comPortReader.DataBits = SerialPortDataBits;
      _comPortReader.Parity = SerialPortParity;
      var res = await _comPortReader.Initialize();
      if (!res.IsSuccessful)
      {
         return res;
      }

      // This is reset here so the 5-second silence check in CheckInt counts from initialization
      // instead of from the default DateTime, which would fail at once.
      _lastDataReceived = DateTime.Now;
      return await base.InitializeImplementation();
   }

   private void HandleReceivedData(string receivedData)
   {
      _lastDataReceived = DateTime.Now;
      // For example, "R1500" has length 5 and is parsed, while lines of 4 characters or fewer are
      // ignored.
      if (receivedData.Length > 4)
      {
         // A wrong first character is only logged, and that character is still dropped.
         if (receivedData[0] != 'R')
         {
            _logger.Warn($"Wrong first simbol: '{receivedData[0]}'");
         }

         receivedData = receivedData.Substring(1);
         int distance;
         if (!int.TryParse(receivedData, out distance))
         {
            _logger.Error("Cannot parse distance: '" + receivedData + "'");
         }
         else if (distance <= Options.CheckDistance)
         {
            // With the default CheckDistance of 2000, a reading of 1500 gives true with distance
            // 1.5, while 2500 gives false with 2.5.
            SetObjectNearbyPresent(true, distance / 1000d);
         }
         else
         {
            SetObjectNearbyPresent(false, distance / 1000d);
         }
      }
   }

   public override Task<DeviceOperationResult<bool>> GetObjectNearbyPresent()
   {
      if (State != DeviceState.Initialized)
      {
         return Task.FromResult(new DeviceOperationResult<bool>(false, "Device is not initialized"));
      }

      var res = _comPortReader.IsPortOpened();
      if (!res.IsSuccessful)
      {
         return Task.FromResult(new DeviceOperationResult<bool>(false, res));
      }

      // This returns the state cached by the last parsed line, not a fresh reading.
      return Task.FromResult(new DeviceOperationResult<bool>(IsObjectNearbyPresentLastState, true));
   }

   protected override Task<DeviceOperationResult> CheckInt()
   {
      var res = _comPortReader.IsPortOpened();
      if (!res.IsSuccessful)
      {
         return Task.FromResult(res);
      }

      if ((DateTime.Now - _lastDataReceived).TotalSeconds > 5.0)
      {
         return Task.FromResult(new DeviceOperationResult(false, "No data received from the device during 5 seconds"));
      }

      return Task.FromResult(new DeviceOperationResult(true));
   }

   public override async Task<DeviceOperationResult> Release()
   {
      if (State == DeviceState.Finalized)
      {
         return new DeviceOperationResult(true, "Already finalized.");
      }

      // The port is closed before the base release runs.
      _comPortReader?.Close();
      return await base.Release();
   }
}
