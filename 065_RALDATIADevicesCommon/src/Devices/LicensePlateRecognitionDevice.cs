/*
 * Base class for licence plate readers. ProcessCommand reads a "license-plate-recognized" JSON
 * command and sets LastLicensePlate. Each non-empty new plate is published as a
 * LicensePlateRecognizedMessage, and a timer then clears it after ScannedLicensePlateTimeout
 * seconds. A newer plate cancels the pending clear of the earlier one.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Messages;
using PubSub;
using System.Text.Json;

#pragma warning disable CS4014

namespace RALDATIA.Devices.Common.Devices;

public abstract class LicensePlateRecognitionDevice<T> : DeviceBase<T>, ILicensePlateRecognition where T : LicensePlateRecognitionOptions, new()
{
    private readonly IPublisher _publisher;

    private string _lastLicensePlate;

    private CancellationTokenSource _resetLicensePlateCancellationTokenSource;

    protected LicensePlateRecognitionDevice(IPublisher publisher)
    {
        _publisher = publisher;
    }

    public override Shared.DeviceFunctionalClass FunctionalClass => Shared.DeviceFunctionalClass.LicensePlateRecognition;

    public string LastLicensePlate
    {
        get => _lastLicensePlate;
        protected set => SetProperty(ref _lastLicensePlate, value, OnLastLicensePlateChanged);
    }

    private void OnLastLicensePlateChanged()
    {
        // Clearing the plate to null also runs this callback but is skipped here, so a reset is
        // never published.
        if (!string.IsNullOrEmpty(LastLicensePlate))
        {
            _publisher.Publish(new LicensePlateRecognizedMessage(InstanceName, LastLicensePlate));
            if (_resetLicensePlateCancellationTokenSource != null)
            {
                _resetLicensePlateCancellationTokenSource.Cancel();
                _resetLicensePlateCancellationTokenSource.Dispose();
            }

            _resetLicensePlateCancellationTokenSource = new CancellationTokenSource();
            // Nothing awaits this task. On cancellation, Task.Delay throws and the plate is left
            // for the newer timer to clear. Example: a timeout of 30 waits 30000 ms.
            Task.Run(async () =>
            {
                await Task.Delay(Options.ScannedLicensePlateTimeout * 1000, _resetLicensePlateCancellationTokenSource.Token);
                LastLicensePlate = null;
            });
        }
    }

    public override void ProcessCommand(string command, string data)
    {
        // The command name is matched case-insensitively by lowercasing the input.
        if (command.ToLower() == "license-plate-recognized")
        {
            var parsed = JsonSerializer.Deserialize<CommandLicensePlateRecognizedDto>(data);

            LastLicensePlate = parsed.LicensePlate;
        }
    }
}
