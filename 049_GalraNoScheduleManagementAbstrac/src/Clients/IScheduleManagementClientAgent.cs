/*
 * Declares asynchronous calls that look up group ids by scheduled content, fetch a group's next
 * content, and report a content publication together with its parent content items.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.ScheduleManagement.Abstractions.Clients
{
    public interface IScheduleManagementClientAgent
    {
        Task<Guid[]> GetGroupsIdsByScheduleItemContent(ContentType contentType, Guid contentId, CancellationToken cancellationToken);

        /// <summary>
        /// Single-group form: takes a group id and a time zone string and returns one
        /// DeviceContentDto.
        /// </summary>
        Task<DeviceContentDto> GetGroupNextContent(Guid groupId, string timeZone, CancellationToken cancellationToken);

        /// <summary>
        /// Batch form: takes an array of requests and returns an array of GroupContentDto results.
        /// </summary>
        Task<GroupContentDto[]> GetGroupNextContent(GroupContentRequestDto[] request, CancellationToken cancellationToken);

        Task ContentPublished(ContentItemDto content, ContentItemDto[] parentContentItems, CancellationToken cancellationToken);
    }
}
