using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using RALDATIA.Agent.Services;

namespace RALDATIA.Agent.Helpers
{
    internal static class LicenseHelper
    {
        public static string GetAutoMapperLicenseKey(IConfiguration configuration = null)
        {
            var storedLicense = DeviceInfoProvider.ReadStoredLuckyPennyLicense();
            if (!string.IsNullOrEmpty(storedLicense)) return storedLicense;
            
            var assemblyMetadata = Assembly.GetExecutingAssembly().GetCustomAttributes<AssemblyMetadataAttribute>();
            var licenseKey =
                assemblyMetadata.FirstOrDefault(a => a.Key == "AutoMapperLicenseKey")?.Value;
            if (!string.IsNullOrEmpty(licenseKey))
            {
                return licenseKey;
            }

            if (configuration != null)
            {
                licenseKey = configuration["AutoMapperLicenseKey"];
                if (!string.IsNullOrEmpty(licenseKey))
                {
                    return licenseKey;
                }
            }

            var builder = new ConfigurationBuilder()
                .AddUserSecrets<Startup>(optional: true)
                .Build();
            
            var userSecretsLicenseKey = builder["AutoMapperLicenseKey"];
            return userSecretsLicenseKey;
        }
    }
}
