/*
 * Typed HTTP client for licenses and plugin licenses, built around one injected HttpClient whose
 * base address the routes are relative to. Single lookups call the Licenses route directly.
 * Lookups by many ids go through GetDataInPartsHelper, which sends one request per batch and
 * merges the per-batch arrays. Creation posts a LicenseDto and returns the Guid the server answers
 * with. No state is held besides the HttpClient, so calls can be made in any order.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client
{
    /// <inheritdoc cref="ILicenseClient"/>
    public class LicenseClient : ILicenseClientAgent, ILicenseClient
    {
        /// <summary>
        /// Route segments relative to the HttpClient base address; the plugin queries use their own
        /// controllers, not the Licenses one.
        /// </summary>
        private const string ControllerUrl = "Licenses";
        private const string PluginControllerUrl = "Plugins";
        private const string PluginLicensesControllerUrl = "PluginLicenses";

        private readonly HttpClient _httpClient;

        public LicenseClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Uses the Find extension rather than Get, unlike the other single-item reads in this
        /// class.
        /// </summary>
        public async Task<LicenseDto> FindLicense(Guid id, CancellationToken cancellationToken)
        {
            var url = $"{ControllerUrl}/{id}";

            return await _httpClient.Find<LicenseDto>(url, cancellationToken);
        }

        /// <summary>
        /// Ids are split into batches by the helper. Each batch becomes a separate GET whose
        /// results are concatenated into one array.
        /// </summary>
        public async Task<LicenseDto[]> FindLicenses(Guid[] ids, CancellationToken cancellationToken)
        {
            return await GetDataInPartsHelper.GetDataInParts(
                ids,
                async (idsBatch) =>
                {
                    var url = ControllerUrl;
                    // Each id is appended as its own "l" query parameter, so a batch of three ids
                    // yields three "l" entries.
                    foreach (var id in idsBatch)
                    {
                        url = url.AddParameter("l", id);
                    }

                    // Usage counters are always requested as false for these batch lookups.
                    url = url.AddParameter("getUsageCounters", false);

                    // Only Items is kept from each page, so the total count the server reports is
                    // dropped.
                    return (await _httpClient.Get<QueryList<LicenseDto>>(url, cancellationToken)).Items.ToArray();
                });
        }

        public async Task<LicenseDto[]> GetCompanyLicenses(
            Guid companyId,
            CancellationToken cancellationToken)
        {
            // Sends companyId as a query parameter on the plain Licenses route and flattens the
            // returned page into an array.
            var res = await _httpClient.Get<QueryList<LicenseDto>>(
                ControllerUrl.AddParameter(nameof(companyId), companyId),
                cancellationToken);

            return res.Items.ToArray();
        }

        /// <inheritdoc/>
        public async Task<Guid> CreateLicense(
            Guid id,
            Guid companyId,
            string name,
            string description,
            DateTime expirationDate,
            int maxDeviceCount,
            CancellationToken cancellationToken)
        {
            // The caller chooses the license Id; the Guid posted back by the server is what this
            // method returns.
            var dto = new LicenseDto
            {
                Id = id,
                CompanyId = companyId,
                Name = name,
                Description = description,
                ExpirationDate = expirationDate,
                MaxDeviceCount = maxDeviceCount
            };

            return await _httpClient.Post<Guid>(ControllerUrl, dto, cancellationToken);
        }

        public async Task<Guid[]> GetCompaniesWithActivatedPlugin(
            Guid pluginId,
            CancellationToken cancellationToken)
        {
            var url = $"{PluginControllerUrl}/CompaniesWithActivatedPlugin";

            // Returns the ids of companies the server reports for this plugin, without batching
            // since only one id is sent.
            return await _httpClient.Get<Guid[]>(
                url.AddParameter(nameof(pluginId), pluginId),
                cancellationToken);
        }

        public async Task<CompanyLastPluginLicensesDto[]> GetCompaniesLastPluginLicenses(
            Guid[] companiesIds,
            CancellationToken cancellationToken)
        {
            var url = $"{PluginLicensesControllerUrl}/CompaniesLastPluginLicenses";

            // Each batch is passed to AddParameter as a whole array under "companiesIds", unlike
            // FindLicenses, which appends ids one by one.
            var licenses = await GetDataInPartsHelper.GetDataInParts(
                companiesIds,
                async (ids) => await _httpClient.Get<CompanyLastPluginLicensesDto[]>(
                    url.AddParameter(nameof(companiesIds), ids),
                    cancellationToken));

            return licenses;
        }
    }
}
