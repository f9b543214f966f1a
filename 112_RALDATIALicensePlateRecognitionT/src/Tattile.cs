/*
 * License plate recognition device with fixed manufacturer and model names; building it asks the
 * listener manager to listen, and its check always succeeds.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;

namespace RALDATIA.LicensePlateRecognition.Tattile;

public class Tattile : LicensePlateRecognitionDevice<Options>
{
    public override string? ManufacturerName => "Tattile";
    public override string? ModelName => "Generic";
    private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    
    public Tattile(PubSub.IPublisher publisher, IListenerManager listener) : base(publisher)
    {
        listener.RequestToListen();
    }
    
    protected override Task<DeviceOperationResult> CheckInt()
    {
        // The result is already completed and no device is contacted.
        return Task.FromResult(new DeviceOperationResult(true));
    }
}
