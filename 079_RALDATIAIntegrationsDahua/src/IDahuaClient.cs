/*
 * Dahua calls in the order DahuaProvider uses them: Login yields a session, GetTrafficListUpdater
 * a handle, and InsertVehicle needs both; null or false means failure.
 */
using RALDATIA.Integrations.Dahua.Dto;

namespace RALDATIA.Integrations.Dahua
{
    public interface IDahuaClient
    {
        Task<string?> Login(string userName, string password, CancellationToken cancellationToken);
        Task<long?> GetTrafficListUpdater(string session, CancellationToken cancellationToken);
        Task<bool> InsertVehicle(VehicleRecordDto record, long updaterObjectHandle, string session, CancellationToken cancellationToken);
    }
}
