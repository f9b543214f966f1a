using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Led.Wled.WledClientData;

namespace RALDATIA.Led.Wled.Transports;

/// <summary>
/// Provides communication with the WLED controller over a particular transport (serial or HTTP).
/// </summary>
public interface IWledTransport
{
    /// <summary>
    /// Opens the connection with the WLED controller.
    /// </summary>
    Task<DeviceOperationResult> Open();

    /// <summary>
    /// Checks the connection with the WLED controller.
    /// </summary>
    Task<DeviceOperationResult> Check();

    /// <summary>
    /// Sends the state request to the WLED controller.
    /// </summary>
    Task<DeviceOperationResult> SendState(WledStateRequest request);

    /// <summary>
    /// Closes the connection with the WLED controller.
    /// </summary>
    void Close();
}
