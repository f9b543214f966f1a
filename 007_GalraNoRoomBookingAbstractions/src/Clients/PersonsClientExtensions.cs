/*
 * Adds person lookups that build filter strings for IPersonsClient.GetPersons: one by a set of
 * ids, one by company with an optional list of emails.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public static class PersonsClientExtensions
    {
        public static async Task<QueryList<PersonDto>> GetPersons(this IPersonsClient client,
            Guid[] ids, CancellationToken cancellationToken)
        {
            // Ids are joined with a pipe, so two ids give "Id in id1|id2"; they are not escaped.
            var filter = $"Id in {string.Join<Guid>("|", ids)}";
            return await client.GetPersons(filter, cancellationToken);
        }

        public static async Task<QueryList<PersonDto>> GetPersonsByEmail(this IPersonsClient client,
            Guid companyId, string[] emails, CancellationToken cancellationToken)
        {
            var filter = $"{nameof(PersonDto.CompanyId)} eq {companyId}";
            if (emails.Any()) filter += $" and {nameof(PersonDto.Email)} in " +
                                        $"{string.Join("|", emails.Select(Uri.EscapeDataString).ToArray())}" ;
            return await client.GetPersons(filter, cancellationToken);
        }
    }
}
