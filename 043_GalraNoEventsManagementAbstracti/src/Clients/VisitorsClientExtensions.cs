/*
 * Fills visitor display names, or names and emails, on items through the shared
 * ClientExtensions.FillStringProperties helper. Both methods use IVisitorsClient.GetNames with
 * includeDeleted false as the source.
 */
using GalraNo.Common.Models;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public static class VisitorsClientExtensions
    {
        public static async Task FillNames<T>(this IVisitorsClient client, T[] items, Func<T, Guid?> getId, Action<T, string> setName, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(
                async (ids) =>
                {
                    var names = await client.GetNames(ids, false, cancellationToken);
                    // The display name joins first and last name with a space, so Ann and Lee give
                    // "Ann Lee"; a null part counts as empty, leaving " Lee".
                    return names.Select(x => new Common.Models.Dto.ObjectIdWithName(x.Id, x.FirstName + " " + x.LastName)).ToArray();
                }, items, getId, setName);
        }

        public static async Task FillEmailsAndNames<T>(this IVisitorsClient client, T[] items, Func<T, Guid?> getId,
            Action<T, string> setName, Action<T, string> setEmail, CancellationToken cancellationToken)
        {
            await ClientExtensions.FillStringProperties(
                async (ids) =>
                {
                    var names = await client.GetNames(ids, false, cancellationToken);
                    // Builds ObjectIdWithNameAndEmail so the helper gets both values; setName and
                    // setEmail are both passed on to it.
                    return names.Select(x => new Common.Models.Dto.ObjectIdWithNameAndEmail(x.Id, x.FirstName + " " + x.LastName, x.Email)).ToArray();
                }, items, getId, setName, setEmail);
        }
    }
}
