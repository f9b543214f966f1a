/*
 * Once an hour, checks whether the certificate named in the app settings can be found in the
 * chosen store. If it is found, its expiry date goes to CertificateHelper. If not, an error is
 * logged. DueTime and GetPeriod both return the same one-hour interval to the TimedHostedService
 * base.
 */
using RALDATIA.Common;
using RALDATIA.Services.HostedServices;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography.X509Certificates;

namespace RALDATIA.Agent.HostedServices
{
    public class CertificateHostedService : TimedHostedService
    {
        private readonly TimeSpan _interval;
        private readonly string _subject;
        private readonly StoreLocation _storeLocation;

        protected override TimeSpan DueTime => _interval;

        public CertificateHostedService(IAppSettingsProvider appSettingsProvider, ILogger<CertificateHostedService> logger) : base(logger)
        {
            _interval = TimeSpan.FromHours(1);
            _subject = appSettingsProvider.GetValueOrDefault("Api.Certificate.Subject", "fw_player_cert");
            _storeLocation = appSettingsProvider.GetValueOrDefault("Api.Certificate.Location", StoreLocation.CurrentUser);
        }

        protected override void DoWork(object? state)
        {
            if (RALDATIA.Services.Helpers.CertificateHelper.TryGetValidUntil(_subject, _storeLocation, out var validUntil))
            {
                // The lambdas send the helper's warning and error messages to this service's
                // logger.
                RALDATIA.Services.Helpers.CertificateHelper.CheckIfRenewIsNeeded(validUntil, _subject, x => Logger.LogWarning(x), x => Logger.LogError(x));
            }
            else
            {
                // Every failed lookup ends in this same message, whatever the cause.
                Logger.LogError("UseHttps is enabled but certificate is not properly configured. Please, run application with Administrator permissions.");
            }
        }

        protected override TimeSpan GetPeriod()
        {
            return _interval;
        }
    }
}
