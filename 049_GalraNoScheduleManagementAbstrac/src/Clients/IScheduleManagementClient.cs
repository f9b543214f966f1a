/*
 * Declares an asynchronous call that removes schedule items for one content item, given its id and
 * content type.
 */
using GalraNo.Common.Domain.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.ScheduleManagement.Abstractions.Clients
{
    public interface IScheduleManagementClient
    {
        Task DeleteContentScheduleItems(Guid contentId, ContentType contentType, CancellationToken cancellationToken);
    }
}
