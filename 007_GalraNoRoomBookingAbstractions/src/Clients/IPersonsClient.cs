/*
 * Declares asynchronous person operations: read one by id, query by a filter string, add, and
 * update; PersonsClientExtensions builds the filter strings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public interface IPersonsClient
    {
        Task<PersonDto> GetPerson(Guid id, CancellationToken cancellationToken);
        Task<QueryList<PersonDto>> GetPersons(string filter, CancellationToken cancellationToken);
        Task<Guid> AddPerson(CreatePersonDto personDto, CancellationToken cancellationToken);
        Task UpdatePerson(UpdatePersonDto personDto, CancellationToken cancellationToken);
    }
}
