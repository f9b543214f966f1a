/*
 * Declares license calls: the base interface finds licenses by an array of ids and creates one,
 * and the agent interface adds lookups by single id, by company and by plugin.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ILicenseClient
    {
        Task<LicenseDto[]> FindLicenses(Guid[] ids, CancellationToken cancellationToken);
        /// <summary>
        /// The caller supplies the license id and also gets a Guid back.
        /// </summary>
        Task<Guid> CreateLicense(Guid id, Guid companyId, string name, string description, DateTime expirationDate, int maxDeviceCount, CancellationToken cancellationToken);
    }

    public interface ILicenseClientAgent : ILicenseClient
    {
        Task<LicenseDto> FindLicense(Guid id, CancellationToken cancellationToken);
        Task<LicenseDto[]> GetCompanyLicenses(Guid companyId, CancellationToken cancellationToken);
        Task<Guid[]> GetCompaniesWithActivatedPlugin(Guid pluginId, CancellationToken cancellationToken);
        Task<CompanyLastPluginLicensesDto[]> GetCompaniesLastPluginLicenses(Guid[] companiesIds, CancellationToken cancellationToken);
    }
}
