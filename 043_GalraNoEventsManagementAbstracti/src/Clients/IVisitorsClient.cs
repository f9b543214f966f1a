/*
 * Declares the visitor calls: photo upload, reads by id or filter, history, barcode and card
 * check-in and check-out, create-or-update, update, import and name lookup. The agent and API-key
 * interfaces add nothing; they give the same calls separate types. VisitorsClientExtensions builds
 * its name filling on GetNames.
 */
using GalraNo.Common.Models;
using GalraNo.Common.Models.Import;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Abstractions.Models.Import;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IVisitorsClient
    {
        /// <summary>
        /// The visitor is identified by first name, last name and date of birth rather than by an
        /// id; the photo comes as a file name and a stream.
        /// </summary>
        Task UpdatePhoto(string firstName, string lastName, DateTime dayOfBirth, string fileName, Stream stream,  CancellationToken cancellationToken);

        Task<VisitorDto> GetVisitor(Guid id, bool getDeleted, CancellationToken cancellationToken);

        Task<QueryList<VisitorForListDto>> GetVisitors(string filter, bool includeAssets, CancellationToken cancellationToken);

        Task<Guid[]> GetVisitorsIds(string filter, CancellationToken cancellationToken);

        Task<VisitorHistoryDto> GetVisitorsHistoryItem(Guid id, CancellationToken cancellationToken);

        Task<VisitorCheckInBarcodeResultDto> CheckInEventVisitor(VisitorCheckInOutBarcodeDto data,  CancellationToken cancellationToken);

        Task<VisitorCheckOutBarcodeResultDto> CheckOutEventVisitor(VisitorCheckInOutBarcodeDto data, CancellationToken cancellationToken);

        /// <summary>
        /// Takes an array of card check-outs and returns an array of results rather than a single
        /// one.
        /// </summary>
        Task<VisitorCheckOutCardResultDto[]> CheckOutEventVisitorByCardIds(VisitorCheckOutCardDto[] checkOuts, CancellationToken cancellationToken);

        Task<Guid> CreateOrUpdateVisitor(VisitorPropertiesDto dto,  CancellationToken cancellationToken);

        Task UpdateVisitor(Guid id, UpdateVisitorDto dto,  CancellationToken cancellationToken);
        Task UpdateExternalId(Guid id, string externalId, CancellationToken cancellationToken);

        Task<ImportResult> ImportVisitors(ImportData importData, CancellationToken cancellationToken);

        Task<string[]> GetImportVisitorsExpectedFields(CancellationToken cancellationToken);

        /// <summary>
        /// The only method here with defaults: includeDeleted is false and the token is default
        /// unless given.
        /// </summary>
        Task<VisitorNameDto[]> GetNames(Guid[] ids, bool includeDeleted = false, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Visitor calls made as the agent. Same calls as <see cref="IVisitorsClient"/>.
    /// </summary>
    public interface IVisitorsClientAgent : IVisitorsClient
    {
    }

    /// <summary>
    /// Visitor calls made with an API key. Same calls as <see cref="IVisitorsClient"/>.
    /// </summary>
    public interface IVisitorsApiKeyClient : IVisitorsClient
    {
    }
}
