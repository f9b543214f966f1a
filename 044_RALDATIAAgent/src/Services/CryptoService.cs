/*
 * Verifies RSA signatures against a public key read from Key.xml. The key is loaded on the first
 * VerifySign call under a lock and the outcome is cached, so if the key file is missing or empty,
 * every later call returns false without rereading it. VerifySignForDevice ties a signature to one
 * device by prepending the device id to the signed text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Agent.Services
{
    public class CryptoService : ICryptoService
    {
        private readonly string _publicKeyFile = FileHelper.BuildFullPath("Key.xml");
        private readonly RSA _rsa = RSA.Create();
        private readonly global::NLog.Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null means loading has not been tried yet; true or false is the cached result of
        /// InitService.
        /// </summary>
        private bool? _initialized;
        private readonly object _initLock = new();
        protected bool InitService()
        {
            var dataFile = _publicKeyFile;
            if (File.Exists(dataFile) == false)
            {
                _logger.Error("Key not found " + _publicKeyFile);
                return false;
            }

            var key = File.ReadAllText(dataFile);
            if (string.IsNullOrEmpty(key))
            {
                _logger.Error("Key not valid");
                return false;
            }

            _rsa.FromXmlString(key);

            return true;
        }

        public bool VerifySign(string base64Sign, string data)
        {
            lock (_initLock)
            {
                _initialized ??= InitService();
            }

            if (_initialized == false)
            {
                return false;
            }

            var dataForSign = Encoding.UTF8.GetBytes(data);
            try
            {
                var signApp = Convert.FromBase64String(base64Sign);
                // Checks a SHA-256 PKCS#1 v1.5 signature over the UTF-8 bytes of data; malformed
                // base64 or a crypto error is logged and returned as false.
                return _rsa.VerifyData(dataForSign, signApp, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            } catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }
        }

        public bool VerifySignForDevice(string base64Sign, Guid deviceId, string data)
        {
            // The "D" format gives the hyphenated 36-character form, so the signed text is
            // "<device-guid>" followed directly by data.
            var dataWithDeviceId = deviceId.ToString("D") + data;
            return VerifySign(base64Sign, dataWithDeviceId);
        }
    }
}
