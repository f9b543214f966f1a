/*
 * Serializable playlist model holding display items and background audio settings, with value
 * equality over them. Equality first compares the scalar settings, then BackgroundAudioItems and
 * Items element by element in order. The same elements in a different order therefore make two
 * playlists unequal. GetHashCode uses only the scalars and the two array lengths, not the
 * elements. Playlists that differ only in element contents share a hash but still compare unequal.
 */
using System;
using RALDATIA.Agent.Shared.Extensions;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using GalraNo.ProjectManagement.Domain.Shared.Interfaces;

namespace RALDATIA.Agent.Shared.Models
{
    [Serializable]
    public class Playlist : IPlaylist
    {
        public Guid Id { get; set; }

        public string BackgroundColor { get; set; }

        public PlaylistItem[] Items { get; set; }

        public ShuffleType Shuffle { get; set; }

        public byte BackgroundAudioVolume { get; set; }

        public BackgroundAudioSourceType BackgroundAudioType { get; set; }

        public Guid[] BackgroundAudioItems { get; set; }

        public string BackgroundAudioUrl { get; set; }

        public bool BackgroundAudioFadeEffect { get; set; }

        /// <summary>
        /// BackgroundAudioItems and Items must be non-null on both sides, because their Length is
        /// read without a check. BackgroundColor uses ordinal comparison, so case matters and null
        /// matches only null.
        /// </summary>
        protected bool Equals(Playlist other)
        {
            if (!Id.Equals(other.Id) || string.CompareOrdinal(BackgroundColor, other.BackgroundColor) != 0
                || Shuffle != other.Shuffle || BackgroundAudioVolume != other.BackgroundAudioVolume
                || BackgroundAudioType != other.BackgroundAudioType
                || BackgroundAudioUrl != other.BackgroundAudioUrl
                || BackgroundAudioFadeEffect != other.BackgroundAudioFadeEffect)
                return false;

            if (BackgroundAudioItems.Length != other.BackgroundAudioItems.Length)
                return false;

            for (var i = 0; i < BackgroundAudioItems.Length; i++)
            {
                if (!BackgroundAudioItems[i].Equals(other.BackgroundAudioItems[i]))
                    return false;
            }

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
            // The runtime types must match exactly, so an instance of a derived type never equals
            // a plain Playlist.
            return obj.GetType() == GetType() && Equals((Playlist)obj);
        }

        /// <summary>
        /// Each term is multiplied by 397 before the XOR. A null Items contributes 0, but
        /// BackgroundColor, BackgroundAudioUrl and BackgroundAudioItems must be non-null here.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode() * 397 ^ Shuffle.GetHashCode() * 397 ^ BackgroundColor.GetHashCode() * 397 ^
                   (Items != null ? Items.Length : 0) ^ BackgroundAudioVolume.GetHashCode() * 397 ^
                   BackgroundAudioUrl.GetHashCode() * 397 ^ BackgroundAudioType.GetHashCode() * 397 ^
                   BackgroundAudioItems.Length * 397 ^ BackgroundAudioFadeEffect.GetHashCode() * 397;
        }

        /// <summary>
        /// Nothing in this class assigns these two get-only values, so they keep their default of
        /// 0.
        /// </summary>
        public int TransitionEffectDuration { get; }

        public int DisplayTime { get; }
    }
}
