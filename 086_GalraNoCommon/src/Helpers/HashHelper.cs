/*
 * Hashes a byte array with SHA-1 and returns the 20-byte digest as 40 lowercase hex characters
 * without separators.
 */
using System.Security.Cryptography;

namespace GalraNo.Common.Helpers
{
    public static class HashHelper
    {
        public static string? ByteArrayToSHA1String(byte[] content)
        {
            using var sha1 = SHA1.Create();
            var hash = sha1.ComputeHash(content);
            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        }
    }
}
