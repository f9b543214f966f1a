/*
 * Declares one asynchronous lookup that returns usage information for a content item, found by its
 * type and id.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.ProjectManagement.Abstractions.Clients
{
    public interface IContentClientAgent
    {
        Task<ContentUsageInfo> GetContentUsage(ContentType contentType, Guid contentId, CancellationToken cancellationToken);
    }
}
