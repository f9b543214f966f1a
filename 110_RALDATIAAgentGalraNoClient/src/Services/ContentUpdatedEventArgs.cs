using GalraNo.Common.Domain.Enums;
using System;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Event data naming which content item changed, by its type and id; both values are fixed at
/// construction.
/// </summary>
public class ContentUpdatedEventArgs : EventArgs
{
    public ContentUpdatedEventArgs(ContentType contentType, Guid contentId) 
    {
        ContentId = contentId;
        ContentType = contentType;
    }

    public ContentType ContentType { get; }
    public Guid ContentId { get; }
}
