/*
 * Declares the asynchronous calls for reading and building a way-finding project: fetch it, its
 * floors and its category tree by the project's Guid, then create the project, its floors and
 * categories, and store a floor's configuration. The Guid returned by CreateWayFinding is the id
 * or wayFindingId the other calls take.
 */
using GalraNo.WayFinding.Abstractions.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.WayFinding.Abstractions.Clients
{
	public interface IWayFindingClient
	{
		Task<WayFindingDto> GetWayFinding(Guid id, CancellationToken cancellationToken);

		Task<FloorInListForBuilderDto[]> GetFloors(Guid id, CancellationToken cancellationToken);

		Task<CategoryTreeItemDto[]> GetCategories(Guid id, CancellationToken cancellationToken);

		Task<Guid> CreateWayFinding(string name, string description, string[] languages, string defaultLanguage, Guid? previewImageId, CancellationToken cancellationToken);

		Task<Guid> CreateFloor(Guid wayFindingId, string name, string description, string floorNumber, Dictionary<string, string> multiLanguageNames, Guid? mapFileId, CancellationToken cancellationToken);

		Task<Guid> CreateCategory(Guid wayFindingId, string name, string defaultImage, Guid? customImageFileId, Dictionary<string, string> multiLanguageNames, Guid? parentId, CancellationToken cancellationToken);

		/// <summary>
		/// Takes the same config string and file-id array that FloorConfigAndFilesDto and
		/// FloorInListForBuilderDto carry.
		/// </summary>
		Task UpdateFloorConfig(Guid wayFindingId, Guid floorId, string config, Guid[] filesIds, CancellationToken cancellationToken);
	}
}
