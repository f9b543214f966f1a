/*
 * Contract for calls to the parking server: fetching the device configuration, and reporting a
 * scanned code or a recognized plate to get an access decision.
 */
using GalraNo.ParkingManagement.Abstractions.Models;

namespace RALDATIA.Plugin.Parking;

public interface IGalraNoParkingClient
{
    Task<DeviceConfigurationDto> GetConfiguration(CancellationToken cancellationToken);
    Task<CodeScannedResponse> CodeScanned(CodeScannedRequest request, CancellationToken cancellationToken);
    Task<LicensePlateRecognizedResponse> LicensePlateRecognized(LicensePlateRecognizedRequest request, CancellationToken cancellationToken);
}
