/*
 * Serializable playlist entry carrying a content reference, ordering, validity windows, transition
 * and display settings, and audio settings. FromDto builds an entry from a published item. Where
 * the item leaves display time, display type or transition settings null, it takes them from the
 * parent playlist. Equals and GetHashCode cover the same thirteen fields, so equal entries hash
 * alike. Id, Order and ParentPlaylistItemId are excluded, so two entries with the same content and
 * settings at different positions compare equal.
 */
using System;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Agent.Shared.Extensions;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace RALDATIA.Agent.Shared.Models
{
    [Serializable]
    public class PlaylistItem : IPlaylistItem
    {


        public ContentType ContentType { get; set; }

        public Guid Id { get; set; }
        public Guid ContentId { get; set; }
        public int Order { get; set; }
        public int RepeatCount { get; set; }

        /// <summary>
        /// These explicit interface members expose the non-nullable values as int?, so through
        /// IPlaylistItem they are never null.
        /// </summary>
        int? IPlaylistItem.DisplayTime => DisplayTime;

        int? IPlaylistItem.TransitionEffectDuration => TransitionEffectDuration;

        public TimeSpan? ValidFromTime { get; set; }

        public TimeSpan? ValidToTime { get; set; }

        public DateTime? ValidFromDate { get; set; }

        public DateTime? ValidToDate { get; set; }
        public TransitionEffect TransitionEffect { get; set; }

        public int TransitionEffectDuration { get; set; }

        public DisplayType DisplayType { get; set; }

        public int DisplayTime { get; set; }
        public Guid ParentPlaylistItemId { get; set; }
        /// <summary>
        /// Stored as a fraction: FromDto divides the published volume by 100.0, so a published 80
        /// becomes 0.8 and 55 becomes 0.55 rather than 0.
        /// </summary>
        public double AudioVolume { get; set; }
        public bool AudioFadeEffect { get; set; }


        /// <summary>
        /// Each nullable per-item setting falls back to the playlist's value. An item with
        /// DisplayTime null in a playlist whose DisplayTime is 5000 gets 5000, while an item value
        /// of 2000 is kept. Both arguments must be non-null, as members of each are read directly.
        /// </summary>
        public static PlaylistItem FromDto(PublishedPlaylistItemDto dto, PublishedPlaylistDto playlistDto)
        {
            var result = new PlaylistItem
            {
                Id = dto.Id,
                ParentPlaylistItemId = dto.ParentPlaylistItemId,
                Order = dto.Order,
                ContentType = dto.ContentType,
                ContentId = dto.ContentId,
                RepeatCount = dto.RepeatCount,
                DisplayTime = dto.DisplayTime ?? playlistDto.DisplayTime,
                DisplayType = dto.DisplayType ?? playlistDto.DisplayType,
                TransitionEffect = dto.TransitionEffect ?? playlistDto.TransitionEffect,
                TransitionEffectDuration = dto.TransitionEffectDuration ?? playlistDto.TransitionEffectDuration,
                ValidFromTime = dto.ValidFromTime,
                ValidToTime = dto.ValidToTime,
                ValidFromDate = dto.ValidFromDate,
                ValidToDate = dto.ValidToDate,
                AudioVolume = dto.Volume / 100.0,
                AudioFadeEffect = dto.AudioFadeEffect
            };

            return result;
        }

        /// <summary>
        /// Entry with only DisplayTime set, defaulting to 1000. Every other field keeps its
        /// default, so it carries no content reference of its own.
        /// </summary>
        public static PlaylistItem BlackScreen(int displayTime = 1_000) => new() { DisplayTime = displayTime };

        /// <summary>
        /// AudioVolume uses exact double equality, so values that differ only by rounding count as
        /// different. Nullable times and dates compare with lifted equality, so null equals only
        /// null.
        /// </summary>
        protected bool Equals(PlaylistItem other)
        {
            return ContentType == other.ContentType && ContentId.Equals(other.ContentId) &&
                   RepeatCount == other.RepeatCount && TransitionEffect == other.TransitionEffect &&
                   TransitionEffectDuration == other.TransitionEffectDuration && DisplayType == other.DisplayType &&
                   DisplayTime == other.DisplayTime && ValidFromTime == other.ValidFromTime &&
                   ValidToTime == other.ValidToTime && ValidFromDate == other.ValidFromDate &&
                   ValidToDate == other.ValidToDate && AudioVolume == other.AudioVolume && AudioFadeEffect == other.AudioFadeEffect;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((PlaylistItem)obj);
        }

        /// <summary>
        /// Mixes the same thirteen fields that Equals compares, multiplying by 397 before each XOR.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked makes the multiply-and-XOR wrap around on overflow instead of throwing.
            unchecked
            {
                var hashCode = (int)ContentType;
                hashCode = (hashCode * 397) ^ ContentId.GetHashCode();
                hashCode = (hashCode * 397) ^ RepeatCount;
                hashCode = (hashCode * 397) ^ (int)TransitionEffect;
                hashCode = (hashCode * 397) ^ TransitionEffectDuration;
                hashCode = (hashCode * 397) ^ (int)DisplayType;
                hashCode = (hashCode * 397) ^ DisplayTime;
                hashCode = (hashCode * 397) ^ ValidFromTime.GetHashCode();
                hashCode = (hashCode * 397) ^ ValidToTime.GetHashCode();
                hashCode = (hashCode * 397) ^ ValidFromDate.GetHashCode();
                hashCode = (hashCode * 397) ^ ValidToDate.GetHashCode();
                hashCode = (hashCode * 397) ^ AudioVolume.GetHashCode();
                hashCode = (hashCode * 397) ^ AudioFadeEffect.GetHashCode();
                return hashCode;
            }
        }
    }
}
