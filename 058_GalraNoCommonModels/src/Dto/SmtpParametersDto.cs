/*
 * Immutable SMTP connection settings assigned once through the constructor; user name and password
 * may be null, while host is declared non-null.
 */
#nullable enable

namespace GalraNo.Common.Models.Dto
{
    public sealed class SmtpParametersDto
    {
        /// <summary>
        /// The argument order differs from the property order: the timeout and SSL flag come before
        /// the credentials.
        /// </summary>
        public SmtpParametersDto(string host, int port, int timeoutSec, bool enableSsl, string? userName, string? password)
        {
            Host = host;
            Port = port;
            TimeoutSec = timeoutSec;
            EnableSsl = enableSsl;
            UserName = userName;
            Password = password;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public string? UserName { get; private set; }

        public string? Password { get; private set; }

        public int TimeoutSec { get; private set; }

        public bool EnableSsl { get; private set; }
    }
}
