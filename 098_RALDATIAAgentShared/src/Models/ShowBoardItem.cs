/*
 * Positioned element of a show board: content reference, position, size in two unit sets, display
 * type, border, content properties and audio volume. Its properties are init-only, so they are
 * fixed once construction ends. An item is built either empty with an object initializer or
 * through the full constructor, which divides a byte volume by 100 to get a fraction. Equality
 * compares Top and Left within a small tolerance and the other listed fields exactly, and leaves
 * ContentProperties out.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Agent.Shared.Extensions;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace RALDATIA.Agent.Shared.Models
{
    public class ShowBoardItem : IShowBoardItem
    {
        /// <summary>
        /// Top and Left match when they differ by less than 0.005: 0.1 and 0.104 count as equal,
        /// while 0.1 and 0.11 do not. Nullable sizes use lifted equality, so null equals only null.
        /// AudioVolume needs exact equality.
        /// </summary>
        protected bool Equals(ShowBoardItem other)
        {
            return ContentType == other.ContentType
                   && ContentId.Equals(other.ContentId)
                   && Math.Abs(Top - other.Top) < CompareTolerance
                   && Math.Abs(Left - other.Left) < CompareTolerance
                   && Width == other.Width
                   && Height == other.Height
                   && WidthPx == other.WidthPx
                   && HeightPx == other.HeightPx
                   && DisplayType == other.DisplayType
                   && UseBorder == other.UseBorder
                   && BorderSize == other.BorderSize
                   && AudioVolume == other.AudioVolume;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((ShowBoardItem)obj);
        }

        /// <summary>
        /// Mixes the same twelve fields that Equals checks, multiplying by 397 before each XOR.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the arithmetic wrap on overflow instead of throwing.
            unchecked
            {
                var hashCode = ContentType.GetHashCode();
                hashCode = (hashCode * 397) ^ ContentId.GetHashCode();
                hashCode = (hashCode * 397) ^ Top.GetHashCode();
                hashCode = (hashCode * 397) ^ Left.GetHashCode();
                hashCode = (hashCode * 397) ^ Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Height.GetHashCode();
                hashCode = (hashCode * 397) ^ WidthPx.GetHashCode();
                hashCode = (hashCode * 397) ^ HeightPx.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)DisplayType;
                hashCode = (hashCode * 397) ^ UseBorder.GetHashCode();
                hashCode = (hashCode * 397) ^ BorderSize;
                hashCode = (hashCode * 397) ^ AudioVolume.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Leaves every property at its default, so an object initializer can set the init-only
        /// properties.
        /// </summary>
        public ShowBoardItem()
        {
        }

        /// <summary>
        /// Copies the arguments unchanged except for volume. ContentProperties keeps the passed
        /// dictionary reference, so later changes to that dictionary show through here.
        /// </summary>
        public ShowBoardItem(ContentType? contentType, Guid? contentId, double top, double left,
            double? width, double? height, double? widthPx, double? heightPx,
            DisplayType displayType, bool useBorder, int borderSize, Dictionary<string, object> contentProperties, 
            byte volume)
        {
            ContentType = contentType;
            ContentId = contentId;
            Top = top;
            Left = left;
            Width = width;
            Height = height;
            WidthPx = widthPx;
            HeightPx = heightPx;
            DisplayType = displayType;
            UseBorder = useBorder;
            BorderSize = borderSize;
            ContentProperties = contentProperties;
            // Dividing by 100.0 keeps the result in floating point, so a volume of 75 becomes 0.75
            // rather than 0.
            AudioVolume = volume / 100.0;
        }

        /// <summary>
        /// Used only for the Top and Left comparisons in Equals.
        /// </summary>
        private const double CompareTolerance = 0.005;

        public ContentType? ContentType { get; init; }

        public Guid? ContentId { get; init; }

        public double Top { get; init; }

        public double Left { get; init; }

        public double? Width { get; init; }

        public double? Height { get; init; }

        public double? WidthPx { get; init; }

        public double? HeightPx { get; init; }

        public DisplayType DisplayType { get; init; }

        public bool UseBorder { get; init; }

        public int BorderSize { get; init; }

        /// <summary>
        /// Not part of equality or hashing, so items that differ only here compare equal.
        /// </summary>
        public Dictionary<string, object> ContentProperties { get; init; }
        
        public double AudioVolume { get; init; }
    }
}
