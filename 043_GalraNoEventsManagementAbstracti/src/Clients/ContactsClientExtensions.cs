/*
 * Extension methods that fetch contacts in batches, copy contact names and emails onto caller
 * items, and look up one contact by external id through a cache. GetContacts hands the id array to
 * GetDataInParts, which calls the lambda with groups of ids and merges the results. Both fill
 * methods pass ClientExtensions.FillStringProperties a lookup that maps GetNames results into
 * id-and-name (or id, name and email) objects.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Abstractions.Models;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
	public static class ContactsClientExtensions
	{
		public static async Task<ContactForListDto[]> GetContacts(this IContactsClient contactClient, Guid[] contactIds, CancellationToken cancellationToken)
		{
			var result = await contactIds.GetDataInParts(async ids =>
			{
				// Builds a pipe-separated filter, so ids A and B give "Id in A|B".
				var filter = $"Id in {string.Join("|", ids)}";
				// Each batch makes one GetList call with arguments 0 and 999, and only its Items
				// are returned.
				return (await contactClient.GetList(0, 999, false, filter, cancellationToken)).Items.ToArray();
			});
			return result;
		}

		public static async Task FillEmailsAndNames<T>(this IContactsClient contactClient, T[] items, Func<T, Guid?> getId, Action<T, string> setName, Action<T, string> setEmail, CancellationToken cancellationToken)
		{
			await ClientExtensions.FillStringProperties(async ids => (await contactClient.GetNames(ids, cancellationToken)).Select(x => new ObjectIdWithNameAndEmail(x.Id, x.FullName, x.Email)).ToArray(), items, getId, setName, setEmail);
		}

		public static async Task FillNames<T>(this IContactsClient contactClient, T[] items, Func<T, Guid?> getId, Action<T, string> setName, CancellationToken cancellationToken)
		{
			await ClientExtensions.FillStringProperties(async ids => (await contactClient.GetNames(ids, cancellationToken)).Select(x => new ObjectIdWithName(x.Id, x.FullName)).ToArray(), items, getId, setName);
		}

		public static async Task<ContactDto> FindContactByExternalIdCached(this CachedCall<IContactsClientAgent> client, string externalId, Guid? companyId, CancellationToken cancellationToken)
		{
			// A null companyId is keyed as Guid.Empty, so null and an explicit Guid.Empty share
			// one cache entry.
			return await client.Call(async x => await x.FindContactByExternalId(externalId, companyId, cancellationToken), $"FindContactByExternalId_{externalId}_{companyId ?? Guid.Empty}", 3600);
		}
	}
}
