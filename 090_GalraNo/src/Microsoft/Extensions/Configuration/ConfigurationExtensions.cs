/*
 * Maps single-level configuration keys, all prefixed FWGALRANO_, to typed extension methods on
 * IConfiguration so callers never repeat key strings. Each getter does one GetValue lookup. The
 * agent key, issuer signing key, base path and system name getters supply defaults for a missing
 * key; the others return null, or 0 for the port. Nothing is cached, so getters can be called in
 * any order and always read the current configuration.
 */
using Microsoft.Extensions.Configuration;
using GalraNo.Common.Configuration.Extensions;

namespace Microsoft.Extensions.Configuration
{
    /// <summary>
    /// Because it is declared in the Microsoft.Extensions.Configuration namespace, these methods
    /// are in scope wherever IConfiguration is imported.
    /// </summary>
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// The key names contain no colon or double underscore, so an environment variable with
        /// exactly this name matches. IConfiguration compares keys case-insensitively.
        /// </summary>
        public const string AgentSecureKey = "FWGALRANO_AGENT_SECURE_KEY";
        public const string IssuerSigningKey = "FWGALRANO_ISSUER_SIGNING_KEY";
        public const string SmtpHost = "FWGALRANO_SMTP_HOST";
        public const string SmtpPort = "FWGALRANO_SMTP_PORT";
        public const string SmtpUsername = "FWGALRANO_SMTP_USERNAME";
        public const string SmtpPassword = "FWGALRANO_SMTP_PASSWORD";
        public const string BasePath = "FWGALRANO_PATH";
        /// <summary>
        /// Unlike the other keys, this one is private, so callers reach it only through
        /// GetSystemName.
        /// </summary>
        private const string SystemName = "FWGALRANO_SYSTEM_NAME";
        public const string AuthTokenUrl = "FWGALRANO_AUTH_TOKEN_URL";
        public const string DatabaseConnection = "FWGALRANO_DATABASE";
        public const string DatabaseProvider = "FWGALRANO_DATABASE_PROVIDER";
        
        public const string FileStorageExternalUrl = "FWGALRANO_API_FILESTORAGE_EXTERNALURL";
        public const string EventManagementExternalUrl = "FWGALRANO_API_ERECEPTIONIST_EXTERNALURL";
        
        public const string TraceExporter = "FWGALRANO_TRACE_EXPORTER";

        public static string GetAgentSecureKey(this IConfiguration configuration)
        {
            // The fallback from Constants is used only when the key has no value.
            return configuration.GetValue<string>(AgentSecureKey, Constants.AgentDefaultKey);
        }

        public static string GetIssuerSigningKey(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(IssuerSigningKey, "ISSUER_SIGNING_KEY_PLACEHOLDER_VALUE");
        }

        public static string GetSmtpHost(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(SmtpHost);
        }
        
        public static int GetSmtpPort(this IConfiguration configuration)
        {
            // With no port configured this returns 0, and a value that cannot convert to int makes
            // the call throw instead.
            return configuration.GetValue<int>(SmtpPort);
        }
        
        public static string GetSmtpUsername(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(SmtpUsername);
        }
        
        public static string GetSmtpPassword(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(SmtpPassword);
        }
       
        public static string GetBasePath(this IConfiguration configuration)
        {
            // Defaults to an empty string rather than null, so an unset base path needs no null
            // check.
            return configuration.GetValue<string>(BasePath, "");
        }
        
        public static string GetAuthTokenUrl(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(AuthTokenUrl);
        }
        
        public static string GetDatabaseConnection(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(DatabaseConnection);
        }

        public static string GetDatabaseProvider(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(DatabaseProvider);
        }
        
        public static string GetFileStorageExternalUrl(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(FileStorageExternalUrl);
        }
        
        public static string GetEventManagementExternalUrl(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(EventManagementExternalUrl);
        }

        public static string GetTraceExporter(this IConfiguration configuration)
        {
            return configuration.GetValue<string>(TraceExporter);
        }
        
        public static string GetSystemName(this IConfiguration configuration)
        {
           // The key name also serves as the default, so without configuration this returns the
           // literal text FWGALRANO_SYSTEM_NAME.
           return configuration.GetValue<string>(SystemName, SystemName);
        }
    }
}
