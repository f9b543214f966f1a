/*
 * Places and ends calls by asking the operating system shell to open a callto: or hangup: URI, so
 * whichever application is registered for that scheme does the work. The base Phone method is then
 * called with the same arguments. The availability check always succeeds, and video calls always
 * report failure.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using PubSub;
using System.Diagnostics;
using System.Drawing;

namespace RALDATIA.Phones.PhonerLite;

/// <summary>
/// A device.
/// </summary>
/// <seealso cref="RALDATIA.Devices.Common.Devices.Phone{TOptions}" />
public class PhonerLite : Phone<PhoneOptions>
{
    /// <inheritdoc />
    public override string ManufacturerName => "Jan Mustermann";

    /// <inheritdoc />
    public override string ModelName => "PhonerLite";

    /// <summary>
    /// Initializes a new instance of the <see cref="PhonerLite"/> class.
    /// </summary>
    /// <param name="publisher">The publisher.</param>
    public PhonerLite(IPublisher publisher) : base(publisher)
    {
    }

    /// <inheritdoc />
    protected override Task<DeviceOperationResult> CheckInt()
    {
        return Task.FromResult(new DeviceOperationResult(true));
    }

    /// <inheritdoc />
    public override DeviceOperationResult Call(string number)
    {
        // UseShellExecute makes the shell resolve the URI through its registered handler instead
        // of running it as a file.
        var info = new ProcessStartInfo("callto:" + number)
        {
            UseShellExecute = true,
            WorkingDirectory = Path.GetTempPath().CreateDir()
        };
        Process.Start(info);

        return base.Call(number);
    }

    /// <inheritdoc />
    public override DeviceOperationResult VideoCall(string number, Rectangle remoteVideoWindow)
    {
        return new DeviceOperationResult(false, "Not implemented");
    }

    /// <inheritdoc />
    public override DeviceOperationResult Hangup()
    {
        // Same shell hand-off as Call, but the hangup: URI names no number or call.
        var info = new ProcessStartInfo("hangup:")
        {
            UseShellExecute = true,
            WorkingDirectory = Path.GetTempPath().CreateDir()
        };
        Process.Start(info);

        return base.Hangup();
    }
}
