/*
 * Serializable show board layout: background color, aspect ratio, orientation, a fit-screen flag
 * and an array of positioned items. Equality compares the scalar settings, then Items element by
 * element in order, leaving each pair to ShowBoardItem equality. ShowBoardItems exposes the same
 * array under the interface type and is skipped by System.Text.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RALDATIA.Agent.Shared.Extensions;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace RALDATIA.Agent.Shared.Models
{
    [Serializable]
    public class ShowBoard : IShowBoard
    {
        public Guid Id { get; set; }

        public string BackgroundColor { get; set; }

        public AspectRatio AspectRatio { get; set; }

        public Orientation Orientation { get; set; }

        public bool FitScreen { get; set; }

        public ShowBoardItem[] Items { get; set; }

        /// <summary>
        /// Returns null when Items is null, and OfType also drops any null elements.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<IShowBoardItem> ShowBoardItems => Items?.OfType<IShowBoardItem>();


        /// <summary>
        /// Items must be non-null on both instances. BackgroundColor uses ordinal comparison, so
        /// case matters and null matches only null.
        /// </summary>
        protected bool Equals(ShowBoard other)
        {
            if (!Id.Equals(other.Id) || string.CompareOrdinal(BackgroundColor, other.BackgroundColor) != 0
                || AspectRatio != other.AspectRatio || Orientation != other.Orientation || FitScreen != other.FitScreen)
                return false;

            if (Items.Length != other.Items.Length)
                return false;

            for (var i = 0; i < Items.Length; i++)
            {
                if (!Items[i].Equals(other.Items[i]))
                    return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The runtime types must match exactly, so a derived instance never equals a plain
            // ShowBoard.
            return obj.GetType() == GetType() && Equals((ShowBoard)obj);
        }

        /// <summary>
        /// Items contributes the hashes of its elements, in array order.
        /// </summary>
        public override int GetHashCode()
        {
            // A null BackgroundColor or null element adds 0, and every scalar term is multiplied
            // by 397 before the XOR.
            return Id.GetHashCode() * 397 ^ (BackgroundColor?.GetHashCode() ?? 0) * 397 ^ AspectRatio.GetHashCode() * 397 ^
                   Orientation.GetHashCode() * 397 ^ FitScreen.GetHashCode() * 397 ^
                   (Items != null ? Items.Aggregate(0, (h, item) => h * 397 ^ (item?.GetHashCode() ?? 0)) : 0);
        }
    }
}
