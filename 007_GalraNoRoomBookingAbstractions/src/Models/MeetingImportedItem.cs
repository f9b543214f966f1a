/*
 * Describes a meeting item for import with value equality over eight fields: external id, name,
 * start, end, room external id, status, hidden flag and room ids. Description, additional info,
 * seating, extended room, category and assets take no part. Equals and GetHashCode use the same
 * fields and the same case-insensitive string comparison, so items that compare equal hash alike,
 * as hash-based sets and dictionaries need.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GalraNo.Common.Extensions;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;
using GalraNo.RoomBooking.Domain.Shared.Interfaces;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class MeetingImportedItem: MeetingPropertiesBase, IModelWithExternalId, IMeeting, IEquatable<MeetingImportedItem>
    {
        public string RoomExternalId { get; set; }
        public MeetingStatus Status { get; set; }
        public bool Hidden { get; set; }
        public Guid[] RoomsIds { get; set; }
        public Dictionary<string, string> Assets { get; set; }

        /// <summary>
        /// Each step multiplies the running value by 397 and XORs in the next field's hash;
        /// unchecked lets the product wrap instead of throwing. For example, a running value of 2
        /// and a field hash of 5 give 794 XOR 5 = 799.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Strings hash with the invariant ignore-case comparer, so "Room" and "ROOM" give
                // the same value, matching Equals.
                var hashCode = (ExternalId != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(ExternalId) : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) : 0);
                // Absent dates contribute zero.
                hashCode = (hashCode * 397) ^ (StartDateTime.HasValue ? StartDateTime.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (EndDateTime.HasValue ? EndDateTime.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RoomExternalId != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(RoomExternalId) : 0);
                hashCode = (hashCode * 397) ^ ((int) Status);
                hashCode = (hashCode * 397) ^ Hidden.GetHashCode();
                // Room ids are hashed in sorted order. A null array adds nothing.
                if (RoomsIds != null)
                    foreach (var r in RoomsIds.OrderBy(x => x))
                    {
                        hashCode = (hashCode * 397) ^ r.GetHashCode();
                    }

                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so the cast on the next line succeeds.
            if (obj.GetType() != this.GetType()) return false;
            return Equals(obj as MeetingImportedItem);
        }

        public bool Equals(MeetingImportedItem other)
        {
            Debug.Assert(other != null, nameof(other) + " != null");
            // Room ids are compared after sorting, so the same ids in a different order count as
            // equal.
            return string.Equals(ExternalId, other.ExternalId, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase)
                   && StartDateTime == other.StartDateTime
                   && EndDateTime == other.EndDateTime
                   && RoomsIds.EmptyIfNull().OrderBy(x => x).SequenceEqual(other.RoomsIds.EmptyIfNull().OrderBy(x => x))
                   && string.Equals(RoomExternalId, other.RoomExternalId, StringComparison.InvariantCultureIgnoreCase)
                   && Status == other.Status
                   && Hidden == other.Hidden;
        }

        public MeetingImportedItem(MeetingPropertiesBase source) : base(source)
        {
        }

        public MeetingImportedItem()
        {
        }
    }
}
