/*
 * License record for a plugin that can be built from a transport DTO, compared by value and
 * cloned. Equality and hashing cover the id, name, description, plugin id, expiration date and
 * signature, and the plugin is matched only by its Id. Clone copies these fields and builds a new
 * plugin object that holds only Id and Name.
 */
using System;
using GalraNo.UserManagement.Models;

namespace RALDATIA.Agent.Shared.Models
{
    public class PluginLicense : ICloneable, IEquatable<PluginLicense>
    {
        /// <summary>
        /// Maps each field directly from the DTO, which must be non-null.
        /// </summary>
        public static PluginLicense FromPluginLicenseDto(PluginLicenseDto dto) =>
            new()
            {
                Id = dto.Id,
                Name = dto.Name,
                Description = dto.Description,
                ExpirationDate = dto.ExpirationDate,                
                Plugin = dto.Plugin,
                Sign = dto.Sign
            };

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public PluginDto Plugin { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string Sign { get; set; }

        /// <summary>
        /// The &amp;= steps evaluate every comparison rather than stopping at the first mismatch.
        /// Plugin must be non-null on both sides because its Id is read directly.
        /// </summary>
        public bool Equals(PluginLicense other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            var result = Id == other.Id;
            result &= string.CompareOrdinal(Name, other.Name) == 0;
            result &= string.CompareOrdinal(Description, other.Description) == 0;
            result &= Plugin.Id == other.Plugin.Id;
            // DateTime.CompareTo looks only at ticks, so two dates with the same ticks count as
            // equal even when their Kind differs.
            result &= ExpirationDate.CompareTo(other.ExpirationDate) == 0;
            result &= string.CompareOrdinal(Sign, other.Sign) == 0;
            return result;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((PluginLicense)obj);
        }

        /// <summary>
        /// Mixes the same six values that Equals compares, multiplying by 397 before each XOR.
        /// Name, Description, Sign and Plugin must be non-null, since each is dereferenced.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = Id.GetHashCode();
            hashCode = (hashCode * 397) ^ Name.GetHashCode();
            hashCode = (hashCode * 397) ^ Description.GetHashCode();
            hashCode = (hashCode * 397) ^ Plugin.Id.GetHashCode();
            hashCode = (hashCode * 397) ^ ExpirationDate.GetHashCode();
            hashCode = (hashCode * 397) ^ Sign.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Building a fresh plugin object means that changing the clone's Plugin Id or Name leaves
        /// the original's alone. The source Plugin must be non-null.
        /// </summary>
        public object Clone() =>
            new PluginLicense
            {
                Id = Id,
                Name = Name,
                Description = Description,
                ExpirationDate = ExpirationDate,                
                Sign = Sign,
                Plugin = new()
                {
                    Id = Plugin.Id,
                    Name = Plugin.Name
                }
            };
    }
}
