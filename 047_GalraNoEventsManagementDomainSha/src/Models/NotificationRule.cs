/*
 * Gives a notification rule value equality: two rules match when type, both channel flags, delay
 * and all three Guid arrays are equal, and GetHashCode mixes the same fields so equal rules hash
 * alike. Because every property is settable, changing a rule held in a hashed collection changes
 * its hash.
 */
using System;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Domain.Shared.Models
{
    public sealed class NotificationRule
    {
        public NotificationRuleType Type { get; set; }
        public bool Email { get; set; }
        public bool Teams { get; set; }
        public int Delay { get; set; }
        public Guid[]? Recipients { get; set; }
        public Guid[]? VisitTypes { get; set; }
        public Guid[]? Locations { get; set; }

        private bool Equals(NotificationRule other)
        {
            return Type == other.Type && Email == other.Email && Teams == other.Teams &&
                   Delay == other.Delay && GuidArrayComparer.Equals(Recipients, other.Recipients) &&
                   GuidArrayComparer.Equals(VisitTypes, other.VisitTypes) &&
                   GuidArrayComparer.Equals(Locations, other.Locations);
        }

        public override bool Equals(object? obj)
        {
            // && binds tighter than ||, so the type test and field comparison run only when the
            // references differ; a null argument fails the is test.
            return ReferenceEquals(this, obj) || obj is NotificationRule other && Equals(other);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 and XOR steps wrap on overflow instead of
            // throwing in checked builds.
            unchecked
            {
                var hashCode = (int)Type;
                hashCode = (hashCode * 397) ^ Email.GetHashCode();
                hashCode = (hashCode * 397) ^ Teams.GetHashCode();
                hashCode = (hashCode * 397) ^ Delay;
                // A null array adds 0 while an empty one hashes to 17, which fits Equals treating
                // null and empty as different.
                hashCode = (hashCode * 397) ^ (Recipients != null ? GuidArrayComparer.GetHashCode(Recipients) : 0);
                hashCode = (hashCode * 397) ^ (VisitTypes != null ? GuidArrayComparer.GetHashCode(VisitTypes) : 0);
                hashCode = (hashCode * 397) ^ (Locations != null ? GuidArrayComparer.GetHashCode(Locations) : 0);

                return hashCode;
            }
        }

        private static class GuidArrayComparer
        {
            public static bool Equals(Guid[]? x, Guid[]? y)
            {
                // The reference check covers two null arrays; the element loop is ordered, so [a,
                // b] differs from [b, a].
                if (x == y) return true;
                if (x == null || y == null) return false;
                if (x.Length != y.Length) return false;

                for (var i = 0; i < x.Length; i++)
                {
                    if (x[i] != y[i]) return false;
                }

                return true;
            }

            public static int GetHashCode(Guid[] obj)
            {
                unchecked
                {
                    // Seed 17, then hash*31+item: an empty array gives 17, and one Guid with hash
                    // h gives 527+h.
                    var hashCode = 17;

                    foreach (var item in obj)
                    {
                        hashCode = hashCode * 31 + item.GetHashCode();
                    }

                    return hashCode;
                }
            }
        }
    }
}
