/*
 * Immutable event payload describing one content item to play: its id, type, parameter, play type
 * and whether the viewer may close it. The two static Guid values are fixed sentinel content ids.
 * One marks no item and one marks time outside working hours, and callers compare ContentId
 * against them.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public class PlayItemEventArgs : EventArgs
    {
        public PlayItemEventArgs(
            Guid contentId, ContentType contentType, 
            string parameter, ContentPlayType contentPlayType,
            bool allowClosing)
        {
            ContentId = contentId;
            ContentType = contentType;
            ContentParameter = parameter;
            ContentPlayType = contentPlayType;
            AllowClosing = allowClosing;
        }

        public Guid ContentId { get; }

        public ContentType ContentType { get; }

        public string ContentParameter { get; }

        public ContentPlayType ContentPlayType { get; }

        public bool AllowClosing { get; }

        public static Guid NoItemContentIdValue = Guid.Parse("00000000-0000-0000-0000-000000000000");
        
        public static Guid OutOfWorkingHoursContentIdValue = Guid.Parse("00000000-0000-0000-0000-000000000001");
    }
}
