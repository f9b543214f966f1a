/*
 * Fills in ContentTitle on content models by asking the client agent for the names and statuses of
 * one content type, then copying each matching name across. The three public methods differ only
 * in which client call they wrap and which ContentType they filter on, and all of them go through
 * LoadContentTitles. The client call receives the whole contentModels array, not only the models
 * of that type.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ProjectManagement.Abstractions.Clients;
using GalraNo.ProjectManagement.Abstractions.Models;

namespace GalraNo.ProjectManagement.Abstractions.Extensions
{
    public static class ProjectsClientExtensions
    {
        public static Task LoadProjectsTitles(this IProjectsClientAgent client, IContentModel[] contentModels, CancellationToken cancellationToken) =>
            LoadContentTitles(
                () => client.LoadProjectsNamesAndStatuses(
                    contentModels,
                    cancellationToken
                ),
                ContentType.Project,
                contentModels
            );

        public static Task LoadPlaylistsTitles(this IProjectsClientAgent client, IContentModel[] contentModels, CancellationToken cancellationToken) =>
            LoadContentTitles(
                () => client.LoadPlaylistsNamesAndStatuses(
                    contentModels,
                    cancellationToken
                ),
                ContentType.Playlist,
                contentModels
            );

        public static Task LoadShowBoardsTitles(this IProjectsClientAgent client, IContentModel[] contentModels, CancellationToken cancellationToken) =>
            LoadContentTitles(
                () => client.LoadShowBoardsNamesAndStatuses(
                    contentModels,
                    cancellationToken
                ),
                ContentType.ShowBoard,
                contentModels
            );

        /// <summary>
        /// Awaits one fetch, then updates only the models whose ContentType equals contentType;
        /// models of other types are left untouched.
        /// </summary>
        private static async Task LoadContentTitles(
            Func<Task<ContentNameAndStatusDto[]>> getContentNamesAndStatuses,
            ContentType contentType,
            IContentModel[] contentModels)
        {
            var namesAndStatuses = await getContentNamesAndStatuses();

            foreach (var projectContentModel in contentModels.Where(x => x.ContentType == contentType))
            {
                // This is a linear search per model, so n models against m results cost up to n·m
                // comparisons; when ids repeat, the first result wins.
                var nameAndStatus = namesAndStatuses.FirstOrDefault(x => x.Id == projectContentModel.ContentId);
                // A model with no matching id gets a null title, which overwrites any earlier
                // value.
                projectContentModel.ContentTitle = nameAndStatus?.Name;
            }
        }
    }
}
