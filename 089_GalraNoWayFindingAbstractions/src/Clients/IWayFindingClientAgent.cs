/*
 * Extends the way-finding client with a bulk lookup that maps many ids to ObjectIdWithName
 * results.
 */
using GalraNo.Common.Models.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.WayFinding.Abstractions.Clients
{
	public interface IWayFindingClientAgent : IWayFindingClient
	{
		Task<ObjectIdWithName[]> GetNames(Guid[] ids, CancellationToken cancellationToken);
	}
}
