/*
 * Declares the contact calls: lookup by external id or by id, indexed listing, create, update,
 * bulk delete, import and name lookup by ids. The agent and API-key interfaces add no members;
 * they give the same calls separate types to resolve.
 */
using GalraNo.Common.Models;
using GalraNo.Common.Models.Import;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IContactsClient
    {
        /// <summary>
        /// companyId is nullable, so the external id lookup can be made without a company.
        /// </summary>
        Task<ContactDto> FindContactByExternalId(string externalId, Guid? companyId,
            CancellationToken cancellationToken);

        Task<ContactDto> GetContactById(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// The list is requested by a start and an end index; imported is nullable so it can be
        /// left unset.
        /// </summary>
        Task<QueryList<ContactForListDto>> GetList(int startIndex, int endIndex, bool? imported, string filter,
            CancellationToken cancellationToken);

        Task<Guid> CreateContact(CreateContactDto dto, CancellationToken cancellationToken);

        Task UpdateContact(Guid id, UpdateContactDto dto, CancellationToken cancellationToken);

        Task DeleteContacts(Guid[] ids, CancellationToken cancellationToken);

        Task<ImportResult> ImportContacts(ImportContactsDto dto, CancellationToken cancellationToken);

        Task<ContactNameDto[]> GetNames(Guid[] ids, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Contact calls made as the agent. Same calls as <see cref="IContactsClient"/>.
    /// </summary>
    public interface IContactsClientAgent : IContactsClient
    {
    }

    /// <summary>
    /// Contact calls made with an API key. Same calls as <see cref="IContactsClient"/>.
    /// </summary>
    public interface IContactsApiKeyClient : IContactsClient
    {
    }
}
