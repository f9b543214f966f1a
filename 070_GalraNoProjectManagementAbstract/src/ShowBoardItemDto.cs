/*
 * One placed element on a show board: optional content with title, preview and thumbnail URLs, a
 * position, sizes given both as Width and Height and in pixels, a display type, a border, a
 * volume, and a loose dictionary of extra content properties. GetContentProperty reads that
 * dictionary by name and converts the value to the requested type.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Extensions;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ShowBoardItemDto
    {
        public Guid Id { get; set; }
        public ContentType? ContentType { get; set; }
        public Guid? ContentId { get; set; }
        public string ContentTitle { get; set; }
        public string ContentPreviewUrl { get; set; }
        public string ContentThumbnailUrl { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
        public double? Width { get; set; }
        public double? Height { get; set; }
        public double? WidthPx { get; set; }
        public double? HeightPx { get; set; }
        public DisplayType DisplayType { get; set; }
        public bool UseBorder { get; set; }
        public int BorderSize { get; set; }
        public byte Volume { get; set; }
        public Dictionary<string, object> ContentProperties { get; set; }

        public T GetContentProperty<T>(string propertyName)
        {
            if (ContentProperties == null)
                return default(T);

            // Tries the exact key first, then the lower-cased key; for example, "Loop" finds an
            // entry keyed "Loop", or else one keyed "loop".
            var propValue = ContentProperties.TryGetValue(propertyName, out var value) ? value : ContentProperties.ContainsKey(propertyName.ToLower()) ? ContentProperties[propertyName.ToLower()] : null;
            // A missing key or a null value gives default(T); otherwise the value is turned into a
            // string and passed to Convert<T>.
            return propValue == null ? default(T) : propValue.ToString().Convert<T>();
        }
    }
}
