/*
 * Finds, checks and, when needed, creates the TLS certificate that the API serves over HTTPS,
 * working against the Windows certificate stores. EnsureCertificate is the entry point: it reads
 * the subject and mode from settings, gets the names the certificate must cover from
 * NetworkHelper, and looks up the latest-expiring certificate with that subject in the Personal
 * store. With self-signing off it only checks the installed certificate. Otherwise it accepts a
 * current certificate, or lets a non-administrator run on one that is still usable. As
 * administrator it instead removes stale copies and issues a new self-signed certificate.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Services.Helpers
{
    public static class CertificateHelper
    {
        /// <summary>
        /// Object identifier of the Subject Alternative Name extension, used in GetDnsNames to
        /// index the certificate's extension collection.
        /// </summary>
        private const string SubjectAlternativeNameOid = "2.5.29.17";

        /// <summary>
        /// Searches the Personal store at the given location by subject name, with validOnly false
        /// so invalid certificates are included. When several match, it returns the one with the
        /// latest NotAfter. With no match it returns false and a null certificate;
        /// EnsureCertificate disposes what it gets back.
        /// </summary>
        public static bool TryGetCertificate(string subject, StoreLocation storeLocation, out X509Certificate2? certificate)
        {
            using X509Store store = new X509Store(StoreName.My, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection collection = store.Certificates.Find(X509FindType.FindBySubjectName, subject, false);

            certificate = collection.OrderByDescending(x => x.NotAfter).FirstOrDefault();

            store.Close();

            return certificate != null;
        }

        /// <summary>
        /// Reports only the expiry of the certificate TryGetCertificate finds; on a miss validUntil
        /// stays DateTime.MinValue.
        /// </summary>
        public static bool TryGetValidUntil(string subject, StoreLocation storeLocation, out DateTime validUntil)
        {
            validUntil = DateTime.MinValue;

            if (!TryGetCertificate(subject, storeLocation, out X509Certificate2? certificate))
            {
                return false;
            }

            validUntil = certificate!.NotAfter;
            return true;
        }

        /// <summary>
        /// The LocalMachine lookup runs only when the current user's store has no match, so a
        /// certificate present in both locations reports the current user's expiry.
        /// </summary>
        public static bool TryGetValidUntilInAnyStore(string subject, out DateTime validUntil)
        {
            return TryGetValidUntil(subject, StoreLocation.CurrentUser, out validUntil)
                   || TryGetValidUntil(subject, StoreLocation.LocalMachine, out validUntil);
        }

        /// <summary>
        /// Compares calendar dates only, so the time of day is ignored. A certificate expiring 10
        /// days from today gives 10, logs a warning and returns true. One expiring today or earlier
        /// gives 0 or less, logs an error and returns true. Anything 31 days or more away returns
        /// false without logging.
        /// </summary>
        public static bool CheckIfRenewIsNeeded(DateTime validUntil, string subject,
            Action<string> logWarning, Action<string> logError)
        {
            int daysUntilExpiration = (validUntil.Date - DateTime.UtcNow.Date).Days;

            switch (daysUntilExpiration)
            {
                case <= 30 and > 0:
                    logWarning($"Certificate with subject {subject} will be expired in {daysUntilExpiration} day(s). Please, run application with Administrator permissions to update it.");
                    return true;
                case <= 0:
                    logError("Certificate with subject " + subject + " has been expired. Please, run application with Administrator permissions to update it.");
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True only when every requested DNS name is among the certificate's SAN DNS names,
        /// compared case-insensitively; an empty request list is always covered, and SAN IP entries
        /// are not checked.
        /// </summary>
        public static bool CoversNames(X509Certificate2 certificate, IEnumerable<string> dnsNames)
        {
            HashSet<string> certificateNames = GetDnsNames(certificate);
            return dnsNames.All(certificateNames.Contains);
        }

        /// <summary>
        /// A certificate without a SAN extension yields an empty set, so CoversNames then fails for
        /// any non-empty name list.
        /// </summary>
        private static HashSet<string> GetDnsNames(X509Certificate2 certificate)
        {
            HashSet<string> carrier = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            X509Extension? sanExtension = certificate.Extensions[SubjectAlternativeNameOid];
            if (sanExtension == null)
            {
                return carrier;
            }

            try
            {
                X509SubjectAlternativeNameExtension san = new X509SubjectAlternativeNameExtension(
                    sanExtension.RawData, sanExtension.Critical);
                carrier.UnionWith(san.EnumerateDnsNames());
            }
            catch (CryptographicException)
            {
                // Malformed SAN extension - treated as carrying no names.
            }

            return carrier;
        }

        /// <summary>
        /// Returns whether a usable certificate is in place for HTTPS; defaults are self-signed
        /// mode on and 730 days of validity. The order matters: the non-self-signed check returns
        /// before any renewal logic, and only an administrator reaches the removal and generation
        /// steps, which write to LocalMachine stores.
        /// </summary>
        public static bool EnsureCertificate(IAppSettingsProvider appSettingsProvider, StoreLocation storeLocation, bool isAdmin,
            Action<string> logInfo, Action<string> logWarning, Action<string> logError)
        {
            string subject = appSettingsProvider.GetValueOrDefault("Api.Certificate.Subject", "fw_player_cert")!;
            logInfo("Check and use certificate: " + subject);

            (List<string> dnsNames, List<IPAddress> ipAddresses) = NetworkHelper.GetCertificateSanNames(appSettingsProvider);

            // The certificate SAN must list the host names clients reach the player
            // under and the network interface's IP addresses - a client connecting
            // by an unlisted name gets a certificate name mismatch.

            bool hasCertificate = TryGetCertificate(subject, storeLocation, out X509Certificate2? certificate);
            // Disposes the looked-up certificate, even when it is null, before any new one is
            // generated; every branch that reads it runs inside this block.
            using (certificate)
            {
                if (!appSettingsProvider.GetValueOrDefault("Api.Certificate.SelfSigned", true))
                {
                    return CheckProvidedCertificate(subject, storeLocation, certificate, dnsNames, logWarning, logError);
                }

                // Valid means present, more than 30 days from expiry and covering all DNS names;
                // CheckIfRenewIsNeeded logs its warning or error as a side effect of this test.
                bool certificateIsValid = hasCertificate
                    && CheckIfRenewIsNeeded(certificate!.NotAfter, subject, logWarning, logError) == false
                    && CoversNames(certificate!, dnsNames);

                if (certificateIsValid)
                {
                    return true;
                }

                // Without administrator rights nothing can be renewed, so a certificate is still
                // accepted if NotAfter has not passed and it covers the names, even inside the
                // 30-day renewal window.
                if (!isAdmin)
                {
                    bool certificateUsable = hasCertificate && certificate!.NotAfter > DateTime.Now && CoversNames(certificate!, dnsNames);
                    if (!certificateUsable)
                    {
                        logError("HTTPS is enabled but certificate " + subject + " is not properly configured. Please, run application with Administrator permissions.");
                    }

                    return certificateUsable;
                }

                // Passing the found certificate's NotAfter removes it and older copies with that
                // subject from the Personal and Root stores before a replacement is added; with no
                // certificate, DateTime.MinValue matches practically nothing.
                RemoveExpiredCertificates(subject, hasCertificate ? certificate!.NotAfter : DateTime.MinValue, storeLocation);
            }

            int validDays = appSettingsProvider.GetValueOrDefault("Api.Certificate.ValidDays", 730);
            try
            {
                // The log line lists the DNS names followed by the IP addresses, in the order they
                // go into the SAN.
                logInfo("Generate certificate " + subject + " for: " + string.Join(", ", dnsNames.Concat(ipAddresses.Select(x => x.ToString()))));
                GenerateAndInstallCertificate(subject, validDays, storeLocation, dnsNames, ipAddresses);
                return true;
            }
            catch (Exception ex)
            {
                // Generation errors are logged with the innermost exception's message and reported
                // as false instead of being thrown to the caller.
                logError("Error generate certificate " + subject + ". Message: " + ex.GetBaseException().Message);
                return false;
            }
        }

        /// <summary>
        /// Creates a 2048-bit RSA, SHA-256 signed, self-signed end-entity certificate for client
        /// and server authentication, with every given DNS name and IP address in its SAN. It
        /// installs the certificate into the Personal store at myStoreLocation and into the
        /// LocalMachine Root store, opening both for writing.
        /// </summary>
        public static void GenerateAndInstallCertificate(string subject, int validDays, StoreLocation myStoreLocation,
            IEnumerable<string> dnsNames, IEnumerable<IPAddress> ipAddresses)
        {
            X500DistinguishedName distinguishedName = new X500DistinguishedName("CN=" + subject);

            using RSA rsa = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest(distinguishedName, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            // Marks the certificate as not a certificate authority, with no path-length
            // constraint, as a non-critical extension.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));

            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                new OidCollection
                {
                    new Oid("1.3.6.1.5.5.7.3.2"), // Client Authentication
                    new Oid("1.3.6.1.5.5.7.3.1") // Server Authentication
                }, false));

            SubjectAlternativeNameBuilder sanBuilder = new SubjectAlternativeNameBuilder();
            foreach (string dnsName in dnsNames)
            {
                sanBuilder.AddDnsName(dnsName);
            }

            foreach (IPAddress ipAddress in ipAddresses)
            {
                sanBuilder.AddIpAddress(ipAddress);
            }

            request.CertificateExtensions.Add(sanBuilder.Build());

            request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));

            request.CertificateExtensions.Add(new X509KeyUsageExtension(
                X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));

            // Validity starts one day in the past, so the certificate is already valid for clients
            // whose clock is slightly behind; validDays 730 gives a window of 731 days.
            X509Certificate2 certificate = request.CreateSelfSigned(
                DateTimeOffset.Now.AddDays(-1),
                DateTimeOffset.Now.AddDays(validDays)
            );

            // Export and re-import to mark the private key persistent: an ephemeral key
            // cannot be added to a certificate store.
            string pfxPassword = Guid.NewGuid().ToString();
            byte[] pfx = certificate.Export(X509ContentType.Pfx, pfxPassword);
            certificate = X509CertificateLoader.LoadPkcs12(pfx, pfxPassword,
                X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            // FriendlyName mirrors the subject; the lookups in this class match on the subject
            // name, not on this field.
            certificate.FriendlyName = subject;

            using (X509Store myStore = new X509Store(StoreName.My, myStoreLocation))
            {
                myStore.Open(OpenFlags.ReadWrite);
                myStore.Add(certificate);
                myStore.Close();
            }

            // Adding the same certificate to the LocalMachine Root store makes this machine trust
            // it as a root, so local clients that use the Windows store accept it.
            using (X509Store caStore = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                caStore.Open(OpenFlags.ReadWrite);
                caStore.Add(certificate);
                caStore.Close();
            }
        }

        /// <summary>
        /// Removes certificates with this subject whose NotAfter date is on or before notAfter, in
        /// the same two stores GenerateAndInstallCertificate installs into.
        /// </summary>
        public static void RemoveExpiredCertificates(string subject, DateTime notAfter, StoreLocation myStoreLocation)
        {
            RemoveExpiredCertificates(subject, StoreName.My, myStoreLocation, notAfter);
            RemoveExpiredCertificates(subject, StoreName.Root, StoreLocation.LocalMachine, notAfter);
        }

        /// <summary>
        /// Used when self-signing is off. It fails, logging the reason, when the certificate is
        /// absent, has no private key or is past NotAfter. Names missing from the SAN only log a
        /// warning; the certificate is still accepted and the method returns true.
        /// </summary>
        private static bool CheckProvidedCertificate(string subject, StoreLocation storeLocation, X509Certificate2? certificate,
            List<string> dnsNames, Action<string> logWarning, Action<string> logError)
        {
            if (certificate == null)
            {
                logError($"Api.Certificate.SelfSigned is disabled but no certificate with subject {subject} " +
                         $"is installed in {storeLocation}\\{StoreName.My}. API will not be served over HTTPS.");
                return false;
            }

            if (!certificate.HasPrivateKey)
            {
                logError($"Certificate {subject} in {storeLocation}\\{StoreName.My} has no private key and cannot be used for HTTPS.");
                return false;
            }

            if (certificate.NotAfter <= DateTime.Now)
            {
                logError($"Certificate {subject} in {storeLocation}\\{StoreName.My} has been expired at {certificate.NotAfter}.");
                return false;
            }

            HashSet<string> certificateNames = GetDnsNames(certificate);
            List<string> missing = dnsNames.Where(x => !certificateNames.Contains(x)).ToList();
            if (missing.Count > 0)
            {
                logWarning($"Certificate {subject} is not issued for: {string.Join(", ", missing)}. " +
                           "Clients connecting by these names will report a certificate name mismatch.");
            }

            return true;
        }

        /// <summary>
        /// Only the calendar date of each certificate's NotAfter is compared against the full
        /// notAfter value, so a certificate expiring later on the same day still matches; the store
        /// is opened read-write.
        /// </summary>
        private static void RemoveExpiredCertificates(string subject, StoreName storeName, StoreLocation storeLocation, DateTime notAfter)
        {
            using (X509Store store = new X509Store(storeName, storeLocation))
            {
                store.Open(OpenFlags.ReadWrite);

                X509Certificate2Collection collection = store.Certificates.Find(X509FindType.FindBySubjectName, subject, false);
                foreach (X509Certificate2 certificate in collection.Where(x => x.NotAfter.Date <= notAfter))
                {
                    store.Remove(certificate);
                }

                store.Close();
            }
        }
    }
}
