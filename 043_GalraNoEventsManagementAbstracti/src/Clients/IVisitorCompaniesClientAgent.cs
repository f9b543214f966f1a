/*
 * Declares one call that reads a single visitor company by its id.
 */
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IVisitorCompaniesClientAgent
    {
        Task<VisitorCompanyDto> GetVisitorCompany(Guid id, CancellationToken cancellationToken);
    }
}
