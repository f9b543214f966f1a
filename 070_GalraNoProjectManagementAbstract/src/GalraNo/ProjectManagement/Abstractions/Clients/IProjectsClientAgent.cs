/*
 * Extends the projects client contract with bulk operations: names and statuses of projects,
 * playlists and show boards, config version queries, upload of migrated configs, order ids and
 * checks on whether receptions are in use. Each name-and-status lookup comes in two overloads, one
 * taking content models and the other taking plain ids.
 */
using GalraNo.Common.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ProjectManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.ProjectManagement.Abstractions.Clients
{
    public interface IProjectsClientAgent : IProjectsClient
    {
        Task<ContentNameAndStatusDto[]> LoadProjectsNamesAndStatuses(IContentModel[] contentModels, CancellationToken cancellationToken);
        Task<ContentNameAndStatusDto[]> LoadProjectsNamesAndStatuses(Guid[] ids, CancellationToken cancellationToken);

        Task<ContentNameAndStatusDto[]> LoadPlaylistsNamesAndStatuses(IContentModel[] contentModels, CancellationToken cancellationToken);
        Task<ContentNameAndStatusDto[]> LoadPlaylistsNamesAndStatuses(Guid[] ids, CancellationToken cancellationToken);

        Task<ContentNameAndStatusDto[]> LoadShowBoardsNamesAndStatuses(IContentModel[] contentModels, CancellationToken cancellationToken);
        Task<ContentNameAndStatusDto[]> LoadShowBoardsNamesAndStatuses(Guid[] ids, CancellationToken cancellationToken);

        /// <summary>
        /// Both version filters are nullable, so a caller can leave either one out.
        /// </summary>
        Task<ProjectConfigsInfoDto[]> GetProjectsConfigsInfo(int? versionLessThan, int? versionNotEqual, CancellationToken cancellationToken);

        /// <summary>
        /// Each config string is sent with its own migrated flag, so the current and published
        /// configs can be uploaded together under one version number.
        /// </summary>
        Task UploadMigratedConfigs(Guid projectId, int version, bool configMigrated, string config, bool publishedConfigMigrated, string publishedConfig, CancellationToken cancellationToken);

        Task<ContentOrderIdDto[]> GetOrdersIds(ContentOrderIdRequestDto[] data, CancellationToken cancellationToken);

        Task<bool> IsReceptionInUse(Guid receptionId, CancellationToken cancellationToken);
        /// <summary>
        /// The batch form of IsReceptionInUse takes many reception ids and returns an array of
        /// status DTOs.
        /// </summary>
        Task<IsReceptionInUseResultDto[]> GetReceptionInUseStatuses(Guid[] receptionIds, CancellationToken cancellationToken);
    }
}
