/*
 * Encrypts and decrypts strings with Windows DPAPI in LocalMachine scope, tying ciphertext to this
 * machine rather than a user account, and carries it as Base64 text.
 */
using System.Security.Cryptography;
using System.Text;

namespace RALDATIA.Services.Helpers
{
    public class DataProtectionHelper
    {
        /// <summary>
        /// Passed to DPAPI as extra entropy; Decrypt succeeds only with the same value Encrypt
        /// used.
        /// </summary>
        private const string Salt = "RALDATIA.Services";

        public static string Encrypt(string data)
        {
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            byte[] encryptedBytes = ProtectedData.Protect(dataBytes, Encoding.UTF8.GetBytes(Salt), DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(encryptedBytes);
        }

        public static string Decrypt(string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
                return encryptedData;

            byte[] encryptedBytes = Convert.FromBase64String(encryptedData);
            byte[] decryptedBytes = ProtectedData.Unprotect(encryptedBytes, Encoding.UTF8.GetBytes(Salt), DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(decryptedBytes);
        }
    }
}
