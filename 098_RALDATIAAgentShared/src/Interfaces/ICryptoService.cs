/*
 * Declares checks of data against a base64 signature, with a per-device variant.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface ICryptoService
{
    bool VerifySign(string base64Sign, string data);
    bool VerifySignForDevice(string base64Sign, Guid deviceId, string data);
}
