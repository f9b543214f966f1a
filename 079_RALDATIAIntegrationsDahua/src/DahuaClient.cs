/*
 * Talks to a Dahua device over JSON-RPC through the injected HttpClient, using a Post extension
 * that sends a payload and reads back a typed reply. Login is a two-step handshake on /RPC2_Login.
 * The first global.login call returns a session, realm and random value, and the second sends a
 * hashed password under that session to get the session id used afterwards. GetTrafficListUpdater
 * asks /RPC2 for an updater object handle for TrafficList, and InsertVehicle sends a record with
 * that handle and session. All instances share one static counter for request ids.
 */
using RALDATIA.Integrations.Dahua.Dto;
using Microsoft.Extensions.Logging;
using GalraNo.Common.Client.Extensions;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace RALDATIA.Integrations.Dahua
{
    public class DahuaClient : IDahuaClient
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger<DahuaClient> _logger;

        /// <summary>
        /// Static, so ids keep rising across every DahuaClient instance; the first id handed out is
        /// 1.
        /// </summary>
        private static int _requestIndex = 0;

        /// <summary>
        /// Interlocked.Increment gives concurrent requests distinct ids.
        /// </summary>
        private static int GetRequestIndex() => Interlocked.Increment(ref _requestIndex);

        public DahuaClient(HttpClient httpClient, ILogger<DahuaClient> logger)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _logger = logger;
        }

        public async Task<string?> Login(string userName, string password, CancellationToken cancellationToken)
        {
            var (session, random, realm) = await GetLoginChallenge(userName, cancellationToken);

            if (string.IsNullOrEmpty(session))
            {
                _logger.LogWarning("Get login challenge failed. Session is empty.");
            }

            if (string.IsNullOrEmpty(realm))
            {
                _logger.LogWarning("Get login challenge failed. Realm is empty.");
            }

            if (string.IsNullOrEmpty(random))
            {
                _logger.LogWarning("Get login challenge failed. Random is empty.");
            }

            // Empty challenge values are only logged above; the second step still runs with
            // whatever came back.
            var (result, sessionId) = await Login(userName, password, session!, realm!, random!, cancellationToken);

            if (!result)
            {
                _logger.LogWarning("Login returned unsuccessful result.");

                return null;
            }

            return sessionId;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input with MD5 and returns 32 upper-case hex characters; both
        /// levels of the login hash use it.
        /// </summary>
        private static string Md5UpperHex(string input)
        {
            using (var md5 = MD5.Create())
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hash = md5.ComputeHash(inputBytes);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString().ToUpperInvariant();
            }
        }

        private async Task<(string? Session, string? Random, string? Realm)> GetLoginChallenge(string userName, CancellationToken cancellationToken)
        {
            var payload = new RpcRequest<LoginChallengeRequest>
            {
                Method = "global.login",
                Params = new LoginChallengeRequest { UserName = userName },
                Id = GetRequestIndex()
            };

            var result = await _httpClient.Post<RpcResponse<LoginChallengeResponse, bool>>("/RPC2_Login", payload, cancellationToken);

            if (result == null)
            {
                _logger.LogWarning("GetLoginChallenge: response was null.");

                return (null, null, null);
            }

            // The session sits at the top level of the reply, while random and realm are inside
            // its params object.
            return (result.Session, result.Params?.Random, result.Params?.Realm);
        }

        private async Task<(bool, string? Session)> Login(string username, string password, string currentSession, string realm, string random, CancellationToken cancellationToken)
        {
            // Two-level digest: with user "admin", realm "R" and password "p", ha1 hashes
            // "admin:R:p", then ha2 hashes "admin:" + random + ":" + ha1; only ha2 is sent as the
            // password.
            var ha1 = Md5UpperHex($"{username}:{realm}:{password}");
            var ha2 = Md5UpperHex($"{username}:{random}:{ha1}");

            var payload = new RpcRequest<LoginRequest>
            {
                Method = "global.login",
                Params = new LoginRequest { UserName = username, Password = ha2 },
                Id = GetRequestIndex(),
                Session = currentSession
            };

            var result = await _httpClient.Post<RpcResponse<LoginResponse, bool>>("/RPC2_Login", payload, cancellationToken);

            // Result is the device's success flag; Session is the id later calls must pass.
            return (result.Result, result.Session);
        }

        public async Task<long?> GetTrafficListUpdater(string session, CancellationToken cancellationToken)
        {
            var payload = new RpcRequest<RecordUpdaterFactoryInstanceRequest>
            {
                Method = RecordUpdaterFactoryInstanceRequest.MethodName,
                Params = new RecordUpdaterFactoryInstanceRequest { Name = "TrafficList" },
                Id = GetRequestIndex(),
                Session = session
            };

            // Result carries the handle as a long; a null result goes straight back to the caller.
            var result = await _httpClient.Post<RpcResponse<object, long?>>("/RPC2", payload, cancellationToken);

            return result.Result;
        }

        public async Task<bool> InsertVehicle(VehicleRecordDto record, long updaterObjectHandle, string session, CancellationToken cancellationToken)
        {
            // A null naming policy keeps the record's property names exactly as declared, for
            // example PlateNumber, whatever Post does to the outer payload.
            var options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = null
            };

            var recordElement = JsonSerializer.SerializeToElement(record, options);

            // The record is embedded as a prebuilt JsonElement, so its naming is fixed before the
            // envelope is serialized; MethodName is static and the same for any type argument.
            var payload = new RpcRequest<RecordUpdaterInsertRequest<JsonElement>>
            {
                Method = RecordUpdaterInsertRequest<VehicleRecordDto>.MethodName,
                Params = new RecordUpdaterInsertRequest<JsonElement>
                {
                    Record = recordElement,
                    Object = updaterObjectHandle
                },
                Id = GetRequestIndex(),
                Session = session
            };

            var result = await _httpClient.Post<RpcResponse<object, bool>>("/RPC2", payload, cancellationToken);

            return result.Result;
        }
    }
}
